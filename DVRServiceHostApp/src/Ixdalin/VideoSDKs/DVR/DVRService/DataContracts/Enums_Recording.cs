/*
 * Enumerations for recorded stream kinds, recording modes, and motion-detection state and type;
 * members count from zero in declaration order.
 */
namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
	public enum RecType
	{
		Video,
		Audio,
		AppData,
		Alarms,
		None
	}

	public enum RecordingMode
	{
		None,
		Continuous,
		PreEvent,
		ContinuousAndPreEvent,
		Motion,
		Alarm,
		Manual
	}

	public enum MotionDetection
	{
		NotSupported,
		Detected,
		NotDetected
	}

	public enum MotionDetectionType
	{
		None,
		MotionPlus,
		IVMD,
		ChangedCells
	}
}
