/*
 * Signal presence of a video input: None 0, Present 1, NotPresent 2. A default
 * VideoInputSignalPresence is None, which is distinct from NotPresent.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
	[Guid("609EDF71-0216-4349-8B57-E9CA4E9B5A33")]
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalPresence")]
	public enum VideoInputSignalPresence
	{
		VideoInputSignalPresence_None,
		VideoInputSignalPresence_Present,
		VideoInputSignalPresence_NotPresent
	}
}
