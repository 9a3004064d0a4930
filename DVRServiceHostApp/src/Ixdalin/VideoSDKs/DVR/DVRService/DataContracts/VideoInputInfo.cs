/*
 * Data contract that adds video-input state to SubDeviceInfo: signal presence and quality,
 * recording mode, motion detection, permissions, encoding, and nested audio-input and PTZ
 * descriptions. Every property is a plain pass-through to its private field with no validation.
 * The DataMember attributes sit on the properties, so the property names are the serialized member
 * names and renaming one changes the contract.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
	[DataContract]
	public class VideoInputInfo : SubDeviceInfo
	{
		/// <summary>
		/// Unset fields keep type defaults: None presence, OK quality, None mode, NotSupported
		/// detection, Raw encoding, no permission bits, and null nested infos.
		/// </summary>
		private VideoInputSignalPresence signalPresence;
		private VideoInputSignalQuality signalQuality;
		private RecordingMode recordingMode;
		private MotionDetection motionDetection;
		private AudioInputInfo audioInputInfo;
		private PTZDeviceInfo ptzControlInfo;
		private UserPermissions userPermissions;
		private VideoComprType encodingType;

		[DataMember]
		public UserPermissions UserPermissions
		{
			get { return userPermissions; }
			set { userPermissions = value; }
		}

		[DataMember]
		public VideoInputSignalPresence SignalPresence
		{
			get { return signalPresence; }
			set { signalPresence = value; }
		}

		[DataMember]
		public VideoInputSignalQuality SignalQuality
		{
			get { return signalQuality; }
			set { signalQuality = value; }
		}

		[DataMember]
		public RecordingMode RecordingMode
		{
			get { return recordingMode; }
			set { recordingMode = value; }
		}

		[DataMember]
		public MotionDetection MotionDetection
		{
			get { return motionDetection; }
			set { motionDetection = value; }
		}

		[DataMember]
		public AudioInputInfo AudioInputInfo
		{
			get { return audioInputInfo; }
			set { audioInputInfo = value; }
		}

		[DataMember]
		public PTZDeviceInfo PTZControlInfo
		{
			get { return ptzControlInfo; }
			set { ptzControlInfo = value; }
		}

		[DataMember]
		public VideoComprType EncodingType
		{
			get { return encodingType; }
			set { encodingType = value; }
		}
	}
}
