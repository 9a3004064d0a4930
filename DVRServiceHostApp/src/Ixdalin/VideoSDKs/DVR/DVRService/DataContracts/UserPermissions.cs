/*
 * Combinable permission bits, e.g. LiveStreams|PTZControl is 0x0021; no member is zero, so 0 has
 * no name.
 */
using System;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
	[Flags]
	public enum UserPermissions
	{
		LiveStreams = 0x0001,
		ImagePlayback = 0x0002,
		AppData = 0x0004,
		DeleteRecordedData = 0x0008,
		ProtectRecordedData = 0x0010,
		PTZControl = 0x0020
	}
}
