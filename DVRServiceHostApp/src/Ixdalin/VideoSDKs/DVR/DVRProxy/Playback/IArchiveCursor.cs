/*
 * Declares a COM cursor that walks archived items by time. GetFirstTimeStamp and GetLastTimeStamp
 * return a bool and pass a timestamp out. MoveTo positions at a given timestamp, and MovePrevious
 * and MoveNext step from there; each passes out an item array and returns a MoveResult.
 * KeyItemsOnly is read-write, and SelectDataStreams takes and returns an ArchiveDataStreams value,
 * while SelectedDataStreams only reads one.
 */
using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("A9E7DBFF-E44E-443D-B53C-EE7319191565")]
	[ComImport]
	[TypeIdentifier]
	public interface IArchiveCursor
	{
		[DispId(0x60020000)]
		bool GetFirstTimeStamp(out DateTime timestamp);

		[DispId(0x60020001)]
		bool GetLastTimeStamp(out DateTime timestamp);

		[DispId(0x60020002)]
		MoveResult MovePrevious(out IItem[] items);

		[DispId(0x60020003)]
		MoveResult MoveTo([In] DateTime timestamp, out IItem[] items);

		[DispId(0x60020004)]
		MoveResult MoveNext(out IItem[] items);

		bool KeyItemsOnly
		{
			[DispId(0x60020005)]
			get;
			[param: In]
			[DispId(0x60020005)]
			set;
		}

		ArchiveDataStreams SelectedDataStreams
		{
			[DispId(0x60020007)]
			get;
		}

		[DispId(0x60020008)]
		ArchiveDataStreams SelectDataStreams([In] ArchiveDataStreams dataStreams);
	}
}
