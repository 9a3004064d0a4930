/*
 * Base task for archive operations. It has Cancel and a GetStatus that passes out a TaskStatus and
 * progress but, unlike IQueryTask, no hit count.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("C006B8F0-830B-454E-8619-DC6D6E2F6CE3")]
	[ComImport]
	[TypeIdentifier]
	public interface ITask
	{
		[DispId(0x60020000)]
		void Cancel();

		[DispId(0x60020001)]
		void GetStatus(out TaskStatus status, out int Progress);
	}
}
