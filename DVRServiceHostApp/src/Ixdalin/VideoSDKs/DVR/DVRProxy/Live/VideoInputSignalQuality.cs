/*
 * Signal-quality codes with OK as zero and each problem on its own bit. A combined value such as
 * TooBright | TamperDetected is 9, and Enum.ToString prints it as a number because no Flags
 * attribute is declared.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalQuality")]
	[Guid("94D0987D-7F68-40B9-BBCA-116F04999FAF")]
	public enum VideoInputSignalQuality
	{
		VideoInputSignalQuality_OK = 0,
		VideoInputSignalQuality_TooBright = 1,
		VideoInputSignalQuality_TooDark = 2,
		VideoInputSignalQuality_TooNoisy = 4,
		VideoInputSignalQuality_TamperDetected = 8
	}
}
