/*
 * Event kinds searched by IEventReader, numbered implicitly from None 0 to Protected 6. The values
 * are sequential, not bits.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("C7AEF16F-264B-4868-A346-86F6DFCAAF53")]
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.EventType")]
	public enum EventType
	{
		EventType_None,
		EventType_Motion,
		EventType_VideoLoss,
		EventType_AudioLoss,
		EventType_Alarm,
		EventType_Continuous,
		EventType_Protected
	}
}
