/*
 * Enumerations for recorded event kinds, timeline content flags and time granularity; EventType
 * and Granularity count from zero in declaration order.
 */
namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
	public enum EventType
	{
		Motion,
		VideoLoss,
		AudioLoss,
		Alarm,
		Continuous,
		Protected
	}

	/// <summary>
	/// Bits combine; None (zero) means no content is flagged, and Video|Audio gives 0x0003.
	/// </summary>
	[System.Flags]
	public enum TimelineItem
	{
		None = 0x0000,
		Video = 0x0001,
		Audio = 0x0002,
		AppData = 0x0004,
		Protected = 0x0008,
		AlarmRecording = 0x0010,
		PreEventAlarmRecording = 0x0020,
		MotionRecording = 0x0040,
		ContinuousRecording = 0x0080,
		AudioLoss = 0x0100,
		VideoLoss = 0x0200,
		PreEventMotionRecording = 0x0400,
		ManualRecording = 0x0800
	}

	public enum Granularity
	{
		Day,
		Hour,
		Minute,
		TenMinutes,
		Second,
		TenSeconds
	}
}
