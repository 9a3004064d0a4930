/*
 * Recording mode reported by IVideoInput, numbered implicitly from None 0 to Manual 6. The values
 * are sequential, not bits: Alarm is 5, so a test with & Motion (4) would also match it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode")]
	[Guid("045EBC2F-B2BD-44B6-B425-14A914DE4664")]
	public enum RecordingMode
	{
		RecordingMode_None,
		RecordingMode_Continuous,
		RecordingMode_PreEvent,
		RecordingMode_ContinuousAndPreEvent,
		RecordingMode_Motion,
		RecordingMode_Alarm,
		RecordingMode_Manual
	}
}
