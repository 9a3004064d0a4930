/*
 * Base task for searches. Cancel stops it, and GetStatus passes out a TaskStatus, a progress
 * number and a hit count.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[ComImport]
	[Guid("3D61F9E3-E22C-4B11-9E41-E97D10A786C5")]
	[TypeIdentifier]
	public interface IQueryTask
	{
		[DispId(0x60020000)]
		void Cancel();

		[DispId(0x60020001)]
		void GetStatus(out TaskStatus status, out int Progress, out int hitcount);
	}
}
