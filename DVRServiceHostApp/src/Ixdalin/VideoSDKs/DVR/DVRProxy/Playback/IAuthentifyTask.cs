/*
 * Task returned by IArchive.AuthentifyRange. It repeats ITask's Cancel and two-value GetStatus and
 * adds GetManipulated, which returns a bool and passes out a RecType and a timestamp.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[TypeIdentifier]
	[ComImport]
	[Guid("8E21FBC5-24B5-4D2C-946C-ADA380239E46")]
	public interface IAuthentifyTask : ITask
	{
		[DispId(0x60020000)]
		new void Cancel();

		[DispId(0x60020001)]
		new void GetStatus(out TaskStatus status, out int Progress);

		[DispId(0x60020002)]
		bool GetManipulated(out RecType RecType, out DateTime timestamp);
	}
}
