/*
 * Relay state from IRelay.status and StatusChanged: None 0, On 1, Off 2. A zero value therefore
 * reads as None, not Off.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RelayStatus")]
	[Guid("789D963B-2F56-49A3-B79C-C7C95F636898")]
	public enum RelayStatus
	{
		RelayStatus_None,
		RelayStatus_On,
		RelayStatus_Off
	}
}
