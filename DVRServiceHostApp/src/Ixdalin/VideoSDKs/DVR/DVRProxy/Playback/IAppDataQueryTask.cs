/*
 * Running application-data query. It repeats IQueryTask's Cancel and three-value GetStatus and
 * adds GetHits, whose From and To are integer hit indexes, unlike the DateTime range given to
 * Execute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[ComImport, Guid("433E08E8-5F78-4A4E-83E6-92A05A198176"), TypeIdentifier]
	public interface IAppDataQueryTask : IQueryTask
	{
		[DispId(0x60020000)]
		new void Cancel();

		[DispId(0x60020001)]
		new void GetStatus(out TaskStatus status, out int Progress, out int hitcount);

		[DispId(0x60020002)]
		IAppDataQueryHit[] GetHits([In] int From, [In] int To);
	}
}
