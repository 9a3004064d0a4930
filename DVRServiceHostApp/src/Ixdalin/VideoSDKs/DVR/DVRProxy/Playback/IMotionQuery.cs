/*
 * Motion search. GetResolutionOfDetectorGrid passes out horizontal and vertical grid sizes, and
 * Execute takes a bool array of detector cells with a From/To range and returns an
 * IMotionQueryTask.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[TypeIdentifier]
	[Guid("CB75821A-5E57-4999-B632-F5818B8B6537")]
	[ComImport]
	public interface IMotionQuery
	{
		[DispId(0x60020000)]
		void GetResolutionOfDetectorGrid(out int horizontal, out int vertical);

		[DispId(0x60020001)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IMotionQueryTask Execute([In] bool[] detectorCells, [In] DateTime From, [In] DateTime To);
	}
}
