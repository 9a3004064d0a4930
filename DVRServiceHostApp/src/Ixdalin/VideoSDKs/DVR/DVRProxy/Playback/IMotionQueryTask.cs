/*
 * Running motion query. It repeats IQueryTask's Cancel and GetStatus with hit count, and adds
 * GetHits, which takes first and last hit indexes and returns IMotionQueryHit entries.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("96638183-44E3-44A6-A8CE-119096CA06C1"), TypeIdentifier, ComImport]
	public interface IMotionQueryTask : IQueryTask
	{
		[DispId(0x60020000)]
		new void Cancel();

		[DispId(0x60020001)]
		new void GetStatus(out TaskStatus status, out int Progress, out int hitcount);

		[DispId(0x60020002)]
		IMotionQueryHit[] GetHits([In] int indexOfFirstHit, [In] int indexOfLastHit);
	}
}
