/*
 * Motion state reported by IVideoInput. The implicit values make NotSupported 0, Detected 1 and
 * NotDetected 2, so member order must not change.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
	[Guid("2A884657-66DD-47F0-869C-6C2374E1E7EE")]
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Live.MotionDetection")]
	public enum MotionDetection
	{
		MotionDetection_NotSupported,
		MotionDetection_Detected,
		MotionDetection_NotDetected
	}
}
