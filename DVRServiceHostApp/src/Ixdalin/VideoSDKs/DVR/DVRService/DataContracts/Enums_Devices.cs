/*
 * Enumerations for sub-device kinds, video and audio encodings, signal, alarm and relay status,
 * and drive classification. Unnumbered members count from zero, so each enum's first member is an
 * unset field's default.
 */
using System;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
	public enum SubDeviceType
	{
		VideoInput,
		VideoOutput,
		AudioInput,
		AudioOutput,
		AlarmInput,
		Relay
	}

	public enum VideoComprType
	{
		Raw,
		Jpeg,
		Mpeg4,
		Mpeg4VCS,
		Bmp,
		TamperRef_v10,
		H264
	}

	public enum AudioComprType
	{
		Uncompr,
		G726_PC,
		G726_Grabber,
		G711a,
		G711u
	}

	public enum AudioSampleType
	{
		K8b16m,
		K16b16m,
		K8b8m
	}

	/// <summary>
	/// Bits combine with |: OK is zero and means no problem bit is set, while TooBright|TooNoisy
	/// gives 0x0005.
	/// </summary>
	[Flags]
	public enum VideoInputSignalQuality
	{
		OK = 0x0000,
		TooBright = 0x0001,
		TooDark = 0x0002,
		TooNoisy = 0x0004,
		TamperDetected = 0x0008
	}

	public enum VideoInputSignalPresence
	{
		None,
		Present,
		NotPresent
	}

	public enum AudioInputStatus
	{
		None,
		OK
	}

	public enum AlarmInputStatus
	{
		None,
		On,
		Off
	}

	public enum RelayStatus
	{
		None,
		On,
		Off
	}

	public enum DriveState
	{
		NotUsed = 0,
		Used = 1,
		Disabled = 2
	}

	public enum DriveType
	{
		Invalid,
		Local,
		Remote,
		CDRom,
		Removable,
		UNCPath
	}
}
