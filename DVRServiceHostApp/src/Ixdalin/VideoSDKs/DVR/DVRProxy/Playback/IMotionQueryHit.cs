/*
 * One motion-query result, holding only the From and To times of the hit. IMotionQueryTask.GetHits
 * returns these in arrays.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[ComImport]
	[TypeIdentifier]
	[Guid("B3DA5927-53BE-4F50-A102-9021BECE7B63")]
	public interface IMotionQueryHit
	{
		[DispId(0x60020000)]
		DateTime From
		{
			[DispId(0x60020000)]
			get;
		}

		[DispId(0x60020001)]
		DateTime To
		{
			[DispId(0x60020001)]
			get;
		}
	}
}
