/*
 * Bit values for timeline content and recording kinds, combined with bitwise OR. For example,
 * Video | Audio gives 3 and adds Protected to give 11.
 */
namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
    using System.Runtime.InteropServices;

	[GuidAttribute("37CB1781-8D2E-4328-B847-A3B720EB0D30")]
	public enum TimelineItem
	{
		/// <summary>
		/// Zero is the value with no bit set, so testing (value &amp; item) != 0 is how a single
		/// kind is checked.
		/// </summary>
		TimelineItem_None = 0,
		TimelineItem_Video = 1,
		TimelineItem_Audio = 2,
		TimelineItem_AppData = 4,
		TimelineItem_Protected = 8,
		TimelineItem_AlarmRecording = 16, // 0x00000010
		TimelineItem_PreEventAlarmRecording = 32, // 0x00000020
		TimelineItem_MotionRecording = 64, // 0x00000040
		TimelineItem_ContinuousRecording = 128, // 0x00000080
		TimelineItem_AudioLoss = 256, // 0x00000100
		TimelineItem_VideoLoss = 512, // 0x00000200
		TimelineItem_PreEventMotionRecording = 1024, // 0x00000400
		TimelineItem_ManualRecording = 2048, // 0x00000800
	}
}
