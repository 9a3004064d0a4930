/*
 * Operations checked by IArchive.IsUserAuthorizedFor: DeleteData is 0 and AccessAppData 1. A
 * zeroed value therefore asks about DeleteData.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.RestrictedOperation")]
	[Guid("A6B335A4-99B7-444A-A567-F2FEB2B88B13")]
	public enum RestrictedOperation
	{
		RestrictedOperation_DeleteData,
		RestrictedOperation_AccessAppData
	}
}
