/*
 * Argument type for IArchive.GetTimeLineInfo. Numeric order is not duration order: Minute is 2,
 * TenMinutes 3 and Second 4.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("23970177-3AF1-423F-82F0-CB26EF79CC60")]
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.Granularity")]
	public enum Granularity
	{
		Granularity_Day,
		Granularity_Hour,
		Granularity_Minute,
		Granularity_TenMinutes,
		Granularity_Second,
		Granularity_TenSeconds
	}
}
