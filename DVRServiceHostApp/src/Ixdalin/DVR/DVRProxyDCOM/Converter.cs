/*
 * Translates DVR values and records between three layers: the COM-side enums and record interfaces
 * from CommonInterfacesLib, DBServerLib and JobServerLib; the service data contracts; and the
 * Live, Playback and Core proxy enums. Most enum mappings are switches that throw
 * ArgumentOutOfRangeException for any unlisted value, but the proxy video and audio compression
 * mappings fall back to a fixed value instead. The composite converters build contract objects by
 * calling the scalar overloads, and every timestamp goes through the file-time pair. Picture
 * conversion also writes motion-grid dimensions back into the VideoInput it is given. Calls pick
 * an overload by argument type, so a new overload can change which method an existing call binds
 * to.
 */
using System.Linq;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using CommonInterfacesLib;
using DBServerLib;
using System;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    /// <summary>
    /// A static class with no fields, so nothing is shared between calls. The only member that
    /// changes anything outside its return value is the picture-record path, which updates the
    /// VideoInput passed to it. Without an access modifier the class is internal to this assembly.
    /// </summary>
    static class Converter
    {
        /// <summary>
        /// Maps the COM input state onto the contract status. The error state becomes None, so an
        /// input that reported an error looks the same to callers as an input with no known state.
        /// For example, InputStatusActive gives On and InputStatusError gives None.
        /// </summary>
        public static AlarmInputStatus Convert(enumInputStatus Status)
        {
            switch (Status)
            {
                case enumInputStatus.InputStatusActive:
                    return AlarmInputStatus.On;
                case enumInputStatus.InputStatusInactive:
                    return AlarmInputStatus.Off;
                case enumInputStatus.InputStatusError:
                    return AlarmInputStatus.None;
                default:
                    // Reached for any numeric value cast into the enum that is not one of the
                    // three named states, such as a value added on the COM side later. The
                    // exception propagates to the caller and no default is substituted.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The second step of the alarm-input path, from the contract status to the Live enum, one
        /// member to one member. Chaining both steps, InputStatusActive becomes On and then
        /// AlarmInputStatus_On.
        /// </summary>
        public static Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AlarmInputStatus Convert(AlarmInputStatus Status)
        {
            switch (Status)
            {
                case AlarmInputStatus.On:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AlarmInputStatus.AlarmInputStatus_On;
                case AlarmInputStatus.Off:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AlarmInputStatus.AlarmInputStatus_Off;
                case AlarmInputStatus.None:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AlarmInputStatus.AlarmInputStatus_None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Takes the same source enum as the alarm overload but returns RelayStatus. It needs its
        /// own name because C# cannot overload on return type alone, and Convert(enumInputStatus)
        /// is already taken. The mapping mirrors the alarm one: Active gives On, Inactive gives
        /// Off, and Error gives None.
        /// </summary>
        public static RelayStatus ConvertToRelayStatus(enumInputStatus Status)
        {
            switch (Status)
            {
                case enumInputStatus.InputStatusActive:
                    return RelayStatus.On;
                case enumInputStatus.InputStatusInactive:
                    return RelayStatus.Off;
                case enumInputStatus.InputStatusError:
                    return RelayStatus.None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A one-to-one step from the contract relay status to the Live relay status. Any value
        /// outside the three listed throws.
        /// </summary>
        public static Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RelayStatus Convert(RelayStatus Status)
        {
            switch (Status)
            {
                case RelayStatus.On:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RelayStatus.RelayStatus_On;
                case RelayStatus.Off:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RelayStatus.RelayStatus_Off;
                case RelayStatus.None:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RelayStatus.RelayStatus_None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The COM audio status has only two listed states. The error state becomes None, which
        /// matches how the input and relay mappings fold their error states.
        /// </summary>
        public static AudioInputStatus Convert(enumAudioStatus Status)
        {
            switch (Status)
            {
                case enumAudioStatus.AudioStatus_OK:
                    return AudioInputStatus.OK;
                case enumAudioStatus.AudioStatus_Error:
                    return AudioInputStatus.None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The second step of the audio-status path, contract to Live, with no information lost for
        /// the two listed values.
        /// </summary>
        public static Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AudioInputStatus Convert(AudioInputStatus Status)
        {
            switch (Status)
            {
                case AudioInputStatus.OK:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AudioInputStatus.AudioInputStatus_OK;
                case AudioInputStatus.None:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AudioInputStatus.AudioInputStatus_None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Enum.ToString returns the member name, so the description text is the COM enum member's
        /// identifier. A value with no named member comes back as its decimal digits.
        /// </summary>
        public static string Convert(enumInputType inputType)
        {
            return inputType.ToString();
        }

        /// <summary>
        /// The JobServerLib qualifier picks that library's enum over the unqualified
        /// enumAudioStatus used by the contract overload above. This overload goes straight to the
        /// Live enum in one step, and it gives the same result as chaining the two-step contract
        /// path: OK gives AudioInputStatus_OK and Error gives AudioInputStatus_None.
        /// </summary>
        public static Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AudioInputStatus Convert(JobServerLib.enumAudioStatus Status)
        {
            switch (Status)
            {
                case JobServerLib.enumAudioStatus.AudioStatus_OK:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AudioInputStatus.AudioInputStatus_OK;
                case JobServerLib.enumAudioStatus.AudioStatus_Error:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AudioInputStatus.AudioInputStatus_None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The DB recording mode is renamed into contract terms, with PreAlarm becoming PreEvent
        /// and ContinuousAndPreAlarm becoming ContinuousAndPreEvent. Every other mode keeps its
        /// name.
        /// </summary>
        public static RecordingMode Convert(enumRecordingMode Mode)
        {
            switch (Mode)
            {
                case enumRecordingMode.RecordingMode_Alarm:
                    return RecordingMode.Alarm;
                case enumRecordingMode.RecordingMode_Continuous:
                    return RecordingMode.Continuous;
                case enumRecordingMode.RecordingMode_ContinuousAndPreAlarm:
                    return RecordingMode.ContinuousAndPreEvent;
                case enumRecordingMode.RecordingMode_Motion:
                    return RecordingMode.Motion;
                case enumRecordingMode.RecordingMode_PreAlarm:
                    return RecordingMode.PreEvent;
                case enumRecordingMode.RecordingMode_PreMotion:
                    // PreMotion has no counterpart of its own in this enum and is reported as
                    // PreEvent. The original value cannot be recovered from the result.
                    return RecordingMode.PreEvent;
                case enumRecordingMode.RecordingMode_Manual:
                    return RecordingMode.Manual;
                case enumRecordingMode.RecordingMode_None:
                    return RecordingMode.None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Seven contract recording modes map one-to-one onto the Live enum. Any value beyond them
        /// throws.
        /// </summary>
        public static Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode Convert(RecordingMode Mode)
        {
            switch (Mode)
            {
                case RecordingMode.Alarm:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode.RecordingMode_Alarm;
                case RecordingMode.Continuous:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode.RecordingMode_Continuous;
                case RecordingMode.ContinuousAndPreEvent:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode.RecordingMode_ContinuousAndPreEvent;
                case RecordingMode.Motion:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode.RecordingMode_Motion;
                case RecordingMode.PreEvent:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode.RecordingMode_PreEvent;
                case RecordingMode.Manual:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode.RecordingMode_Manual;
                case RecordingMode.None:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode.RecordingMode_None;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// Provides the camera description for VideoInputInfo by returning the enum member name. An
        /// unnamed numeric value comes back as digits rather than throwing.
        /// </summary>
        public static string Convert(enumCameraType Type)
        {
            return Type.ToString();
        }

        /// <summary>
        /// An unknown signal state becomes None, the same convention the status mappings use for
        /// states they cannot classify.
        /// </summary>
        public static VideoInputSignalPresence Convert(tVideoSignalPresence Status)
        {
            switch (Status)
            {
                case tVideoSignalPresence.signal_present:
                    return VideoInputSignalPresence.Present;
                case tVideoSignalPresence.signal_not_present:
                    return VideoInputSignalPresence.NotPresent;
                case tVideoSignalPresence.signal_unknown:
                    return VideoInputSignalPresence.None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A one-to-one step from contract signal presence to the Live enum.
        /// </summary>
        public static Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalPresence Convert(VideoInputSignalPresence signalPresence)
        {
            switch (signalPresence)
            {
                case VideoInputSignalPresence.Present:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalPresence.VideoInputSignalPresence_Present;
                case VideoInputSignalPresence.NotPresent:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalPresence.VideoInputSignalPresence_NotPresent;
                case VideoInputSignalPresence.None:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalPresence.VideoInputSignalPresence_None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Treats the COM quality as a bit set and translates it flag by flag. The result starts at
        /// OK, and each problem bit found is ORed in. Suppose the source has the too-bright and
        /// too-noisy bits set: the result is OK | TooBright | TooNoisy. Source bits other than the
        /// four tested are dropped without error.
        /// </summary>
        public static VideoInputSignalQuality Convert(tVideoSignalQuality Quality)
        {
            var signalQuality = VideoInputSignalQuality.OK;

            // The test is greater than zero after masking, so it succeeds whenever any bit of that
            // flag's mask is present in the source value.
            if (((int)Quality & (int)tVideoSignalQuality.signal_too_bright) > 0)
            {
                signalQuality |= VideoInputSignalQuality.TooBright;
            }
            if (((int)Quality & (int)tVideoSignalQuality.signal_too_dark) > 0)
            {
                signalQuality |= VideoInputSignalQuality.TooDark;
            }
            if (((int)Quality & (int)tVideoSignalQuality.signal_too_noisy) > 0)
            {
                signalQuality |= VideoInputSignalQuality.TooNoisy;
            }
            if (((int)Quality & (int)tVideoSignalQuality.signal_tamper_detected) > 0)
            {
                signalQuality |= VideoInputSignalQuality.TamperDetected;
            }
            return signalQuality;
        }

        /// <summary>
        /// The same bit-by-bit translation carried one layer further, from contract flags to Live
        /// flags. Because flags are ORed together rather than switched on, any combination passes
        /// through without throwing.
        /// </summary>
        public static Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalQuality Convert(VideoInputSignalQuality Quality)
        {
            var signalQuality = Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalQuality.VideoInputSignalQuality_OK;

            if (((int)Quality & (int)VideoInputSignalQuality.TooBright) > 0)
            {
                signalQuality |= Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalQuality.VideoInputSignalQuality_TooBright;
            }
            if (((int)Quality & (int)VideoInputSignalQuality.TooDark) > 0)
            {
                signalQuality |= Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalQuality.VideoInputSignalQuality_TooDark;
            }
            if (((int)Quality & (int)VideoInputSignalQuality.TooNoisy) > 0)
            {
                signalQuality |= Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalQuality.VideoInputSignalQuality_TooNoisy;
            }
            if (((int)Quality & (int)VideoInputSignalQuality.TamperDetected) > 0)
            {
                signalQuality |= Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalQuality.VideoInputSignalQuality_TamperDetected;
            }

            return signalQuality;
        }

        /// <summary>
        /// Sensor decides whether motion is meaningful at all. When Sensor is false the result is
        /// NotSupported whatever Motion holds. When Sensor is true, Motion false gives NotDetected
        /// and Motion true gives Detected.
        /// </summary>
        public static MotionDetection ConvertMotionDetection(IVideoInfo videoInfo)
        {
            if (videoInfo.Sensor)
            {
                if (videoInfo.Motion == false)
                {
                    return MotionDetection.NotDetected;
                }
                return MotionDetection.Detected;
            }
            return MotionDetection.NotSupported;
        }

        /// <summary>
        /// A one-to-one step from contract motion state to the Live enum, with three cases and a
        /// throw for anything else.
        /// </summary>
        public static Ixdalin.VideoSDKs.DVR.DVRProxy.Live.MotionDetection Convert(MotionDetection motionDetection)
        {
            switch (motionDetection)
            {
                case MotionDetection.Detected:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.MotionDetection.MotionDetection_Detected;
                case MotionDetection.NotDetected:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.MotionDetection.MotionDetection_NotDetected;
                case MotionDetection.NotSupported:
                    return Ixdalin.VideoSDKs.DVR.DVRProxy.Live.MotionDetection.MotionDetection_NotSupported;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Builds the contract video-input record by calling the scalar overloads for each field.
        /// The caller supplies the Id; nothing here generates it. If any nested mapping throws,
        /// such as an unlisted recording mode, the exception escapes and no object is returned.
        /// </summary>
        public static VideoInputInfo Convert(IVideoInfo videoInfo, Guid id)
        {
            // The raw integer nSignalQuality is cast to the COM quality flag enum before
            // translation, so every bit in it reaches the flag test, including bits with no named
            // member.
            return new VideoInputInfo
                {
                    Id = id,
                    Name = videoInfo.Name,
                    DeviceType = SubDeviceType.VideoInput,
                    Description = Converter.Convert(videoInfo.Type),
                    TimeStamp = Converter.Convert(videoInfo.TimeStamp),
                    
                    SignalPresence = Converter.Convert(videoInfo.Status.signalPresence),
                    SignalQuality = Converter.Convert((tVideoSignalQuality)videoInfo.Status.nSignalQuality),
                    RecordingMode = Converter.Convert(videoInfo.RecordingMode),
                    MotionDetection = Converter.ConvertMotionDetection(videoInfo),

                };
        }

        /// <summary>
        /// Builds a contract DriveInfo from the first COM drive interface. Sizes and flags are
        /// copied as they are, while state and type go through their own mappings, which throw on
        /// unlisted values.
        /// </summary>
        public static DriveInfo Convert(IDriveInfo info)
        {
            // The Name entry reaches System.Convert through its full name because, inside this
            // class, a bare Convert binds to Converter's own overloads. The Drive value is taken
            // as a character code, so a code of 67 gives the one-character name "C".
            return new DriveInfo
                {
                    FreeSize = info.FreeSize,
                    IsCompressed = info.IsCompressed,
                    IsWriteable = info.IsWriteable,
                    Name = System.Convert.ToChar(info.Drive).ToString(),
                    State = Converter.Convert(info.State),
                    TotalSize = info.TotalSize,
                    Type = Converter.Convert(info.Type),
                    UsedSize = info.UsedSize,
                };

        }

        /// <summary>
        /// The audio record gets the fixed description "AudioInput", while video and alarm inputs
        /// derive theirs from a type enum. Status goes through the contract audio mapping, where an
        /// error becomes None.
        /// </summary>
        public static AudioInputInfo Convert(IAudioInfo audioInfo, Guid id)
        {
            return new AudioInputInfo
                {
                    Id = id,
                    Name = audioInfo.Name,
                    DeviceType = SubDeviceType.AudioInput,
                    Description = "AudioInput",
                    Status = Converter.Convert(audioInfo.Status),
                    TimeStamp = Converter.Convert(audioInfo.TimeStamp),
                };
        }

        /// <summary>
        /// Convert to AlarmInfo.
        /// </summary>
        public static AlarmInputInfo Convert(IInputInfo inputInfo, Guid Id)
        {
            // The description comes from the input type's member name. The status comes from the
            // alarm mapping, where an error becomes None.
            return new AlarmInputInfo
                {
                    Id = Id,
                    Name = inputInfo.Name,
                    DeviceType = SubDeviceType.AlarmInput,
                    Description = Converter.Convert(inputInfo.Type),
                    Status = Converter.Convert(inputInfo.Status),
                    TimeStamp = Converter.Convert(inputInfo.TimeStamp)
                };
        }

        /// <summary>
        /// Convert IntputInfo to RelayInfo
        /// </summary>
        public static RelayInfo ConvertToRelayInfo(IInputInfo relayInfo, Guid id)
        {
            // A relay is read from the same COM input interface as an alarm input, but it is
            // tagged as a Relay sub-device with the fixed description "Relay". Its state goes
            // through the relay-specific mapping, which is needed because the alarm Convert
            // overload returns the wrong status type.
            return new RelayInfo()
                {
                    Id = id,
                    Name = relayInfo.Name,
                    DeviceType = SubDeviceType.Relay,
                    Description = "Relay",
                    TimeStamp = Converter.Convert(relayInfo.TimeStamp),
                    Status = Converter.ConvertToRelayStatus(relayInfo.Status),
                };

        }

        /// <summary>
        /// The value is read as a UTC Windows file time in 100-nanosecond ticks. The cast to long
        /// turns values above long.MaxValue negative, and FromFileTimeUtc throws
        /// ArgumentOutOfRangeException for negative input. A value of zero gives the file-time
        /// epoch.
        /// </summary>
        public static DateTime Convert(ulong fileTime)
        {
            return DateTime.FromFileTimeUtc((long)fileTime);
        }

        /// <summary>
        /// The reverse of the overload above. ToFileTimeUtc first converts a Local-kind DateTime to
        /// UTC, and it throws ArgumentOutOfRangeException for instants before the file-time epoch,
        /// so DateTime.MinValue cannot be sent.
        /// </summary>
        public static ulong Convert(DateTime timeStamp)
        {
            return (ulong)timeStamp.ToFileTimeUtc();
        }

        /// <summary>
        /// Inside namespace Ixdalin.DVR.DVRProxyDCOM, the partial name VideoSDKs resolves through
        /// the enclosing Ixdalin namespace to Ixdalin.VideoSDKs. This overload targets the proxy
        /// DataContracts compression enum, which is separate from the service one handled by
        /// ConvertVideoComprType.
        /// </summary>
        public static VideoSDKs.DVR.DVRProxy.DataContracts.VideoComprType Convert(tVideoComprAlg comprAlg)
        {
            switch (comprAlg)
            {
                case tVideoComprAlg.Jpeg:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.VideoComprType.VideoComprType_Jpeg;

                case tVideoComprAlg.Mpeg4:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.VideoComprType.VideoComprType_Mpeg4;

                case tVideoComprAlg.Mpeg4_VCS:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.VideoComprType.VideoComprType_Mpeg4VCS;

                case tVideoComprAlg.Bmp:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.VideoComprType.VideoComprType_Bmp;

                case tVideoComprAlg.TamperRef_v10:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.VideoComprType.VideoComprType_TamperRef_v10;
                
                case tVideoComprAlg.VidUncompr:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.VideoComprType.VideoComprType_Raw;

                case tVideoComprAlg.H264:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.VideoComprType.VideoComprType_H264;

            }

            // A value that matches none of the seven cases falls out of the switch and returns -1
            // cast to the enum instead of throwing. This differs from ConvertVideoComprType, which
            // throws for the same input.
            return (VideoSDKs.DVR.DVRProxy.DataContracts.VideoComprType)(-1);
        }

        /// <summary>
        /// Unlisted codecs are reported as G711u through the default branch, so this mapping never
        /// throws. A caller cannot tell a real G711u stream from an unrecognised one by the result
        /// alone.
        /// </summary>
        public static VideoSDKs.DVR.DVRProxy.DataContracts.AudioComprType Convert(tAudioComprAlg audioCompr)
        {
            switch (audioCompr)
            {
                case tAudioComprAlg.G711a:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.AudioComprType.AudioComprType_G711a;

                case tAudioComprAlg.G711u:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.AudioComprType.AudioComprType_G711u;

                case tAudioComprAlg.G726_Grabber:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.AudioComprType.AudioComprType_G726_Grabber;

                case tAudioComprAlg.G726_PC:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.AudioComprType.AudioComprType_G726_PC;

                case tAudioComprAlg.AudUncompr:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.AudioComprType.AudioComprType_AudUncompr;

                default:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.AudioComprType.AudioComprType_G711u;
            }
        }

        /// <summary>
        /// Three sample formats map by matching name into the proxy enum. Anything else throws
        /// rather than defaulting as the codec mapping does.
        /// </summary>
        public static VideoSDKs.DVR.DVRProxy.DataContracts.AudioSampleType Convert(tAudioSampleParams param)
        {
            switch (param)
            {
                case tAudioSampleParams.K16b16m:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.AudioSampleType.AudioSampleType_K16b16m;

                case tAudioSampleParams.K8b16m:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.AudioSampleType.AudioSampleType_K8b16m;

                case tAudioSampleParams.K8b8m:
                    return VideoSDKs.DVR.DVRProxy.DataContracts.AudioSampleType.AudioSampleType_K8b8m;
                    
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Record kinds map by name onto the playback enum, and Undefined is mapped explicitly. Any
        /// value beyond the five listed throws.
        /// </summary>
        public static VideoSDKs.DVR.DVRProxy.Playback.RecType Convert(enumRecType dbRecType)
        {
            switch (dbRecType)
            {
                case enumRecType.Record_Alarms:
                    return VideoSDKs.DVR.DVRProxy.Playback.RecType.RecType_Alarms;
                case enumRecType.Record_AppData:
                    return VideoSDKs.DVR.DVRProxy.Playback.RecType.RecType_AppData;
                case enumRecType.Record_Audio:
                    return VideoSDKs.DVR.DVRProxy.Playback.RecType.RecType_Audio;
                case enumRecType.Record_Video:
                    return VideoSDKs.DVR.DVRProxy.Playback.RecType.RecType_Video;
                case enumRecType.Record_Undefined:
                    return VideoSDKs.DVR.DVRProxy.Playback.RecType.RecType_Undefined;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The three authentication outcomes all count as a finished task, so the result keeps only
        /// whether the check ran. Whether the data was authentic, manipulated or unsigned is not
        /// carried. Canceled, Error and Pending map to the task state of the same meaning.
        /// </summary>
        public static VideoSDKs.DVR.DVRProxy.Playback.TaskStatus Convert(enumAuthState authState)
        {
            switch (authState)
            {
                case enumAuthState.Auth_NotPresent:
                case enumAuthState.Auth_Authentic:
                case enumAuthState.Auth_Manipulated:
                    return VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Completed;
                case enumAuthState.Auth_Canceled:
                    return VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Cancelled;
                case enumAuthState.Auth_Error:
                    return VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Error;
                case enumAuthState.Auth_Pending:
                    return VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Pending;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A query state maps one-to-one onto the shared task status enum, which lets query and
        /// authentication jobs report progress the same way.
        /// </summary>
        public static VideoSDKs.DVR.DVRProxy.Playback.TaskStatus Convert(enumQueryStatus queryState)
        {
            switch (queryState)
            {
                case enumQueryStatus.Query_Pending:
                    return VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Pending;
                case enumQueryStatus.Query_Canceled:
                    return VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Cancelled;
                case enumQueryStatus.Query_Completed:
                    return VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Completed;
                case enumQueryStatus.Query_Error:
                    return VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Error;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The four ways of finding nothing further, namely an empty archive, the start, the end,
        /// and not found, all collapse into EndOfStream. A caller therefore cannot learn which
        /// boundary was hit or in which direction.
        /// </summary>
        public static VideoSDKs.DVR.DVRProxy.Playback.MoveResult Convert(enumMoveResult moveResult)
        {
            switch (moveResult)
            {
                case enumMoveResult.MoveResult_OK:
                    return VideoSDKs.DVR.DVRProxy.Playback.MoveResult.MoveResult_Succeeded;
                case enumMoveResult.MoveResult_Error:
                    return VideoSDKs.DVR.DVRProxy.Playback.MoveResult.MoveResult_Error;
                case enumMoveResult.MoveResult_ArchiveEmpty:
                case enumMoveResult.MoveResult_BeginOfArchive:
                case enumMoveResult.MoveResult_EndOfArchive:
                case enumMoveResult.MoveResult_NotFound:
                    return VideoSDKs.DVR.DVRProxy.Playback.MoveResult.MoveResult_EndOfStream;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Runs the opposite way from most overloads here, turning a playback request value into
        /// the DB enum. Alarm becomes Event_Trigger and None becomes Event_Undefined, while the
        /// other values keep their names.
        /// </summary>
        public static enumEventType Convert(VideoSDKs.DVR.DVRProxy.Playback.EventType eventType)
        {
            switch (eventType)
            {
                case VideoSDKs.DVR.DVRProxy.Playback.EventType.EventType_Alarm:
                    return enumEventType.Event_Trigger;
                case VideoSDKs.DVR.DVRProxy.Playback.EventType.EventType_AudioLoss:
                    return enumEventType.Event_AudioLoss;
                case VideoSDKs.DVR.DVRProxy.Playback.EventType.EventType_Continuous:
                    return enumEventType.Event_Continuous;
                case VideoSDKs.DVR.DVRProxy.Playback.EventType.EventType_Motion:
                    return enumEventType.Event_Motion;
                case VideoSDKs.DVR.DVRProxy.Playback.EventType.EventType_Protected:
                    return enumEventType.Event_Protected;
                case VideoSDKs.DVR.DVRProxy.Playback.EventType.EventType_VideoLoss:
                    return enumEventType.Event_VideoLoss;
                case VideoSDKs.DVR.DVRProxy.Playback.EventType.EventType_None:
                    return enumEventType.Event_Undefined;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Maps a playback granularity to a DB timeline resolution. For example, TenMinutes gives
        /// Timeline_10Minutes. The six steps range from a second to a day, and anything else
        /// throws.
        /// </summary>
        public static enumTimelineResolution Convert(VideoSDKs.DVR.DVRProxy.Playback.Granularity granularity)
        {
            switch (granularity)
            {
                case VideoSDKs.DVR.DVRProxy.Playback.Granularity.Granularity_Day:
                    return enumTimelineResolution.Timeline_Day;

                case VideoSDKs.DVR.DVRProxy.Playback.Granularity.Granularity_Hour:
                    return enumTimelineResolution.Timeline_Hour;

                case VideoSDKs.DVR.DVRProxy.Playback.Granularity.Granularity_Minute:
                    return enumTimelineResolution.Timeline_Minute;

                case VideoSDKs.DVR.DVRProxy.Playback.Granularity.Granularity_Second:
                    return enumTimelineResolution.Timeline_Second;

                case VideoSDKs.DVR.DVRProxy.Playback.Granularity.Granularity_TenMinutes:
                    return enumTimelineResolution.Timeline_10Minutes;

                case VideoSDKs.DVR.DVRProxy.Playback.Granularity.Granularity_TenSeconds:
                    return enumTimelineResolution.Timeline_10Seconds;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// Maps the proxy Core sub-device type to the service contract type. Both enums have the
        /// same six listed kinds, so this overload and the next are exact inverses for those
        /// values.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType Convert(VideoSDKs.DVR.DVRProxy.Core.SubDeviceType type)
        {
            switch (type)
            {
                case VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_AlarmInput:
                    return VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.AlarmInput;
                case VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_AudioInput:
                    return VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.AudioInput;
                case VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_AudioOutput:
                    return VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.AudioOutput;
                case VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_Relay:
                    return VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.Relay;
                case VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_VideoInput:
                    return VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.VideoInput;
                case VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_VideoOutput:
                    return VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.VideoOutput;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The inverse of the overload above. Converting a listed value one way and then back
        /// returns the starting value.
        /// </summary>
        public static VideoSDKs.DVR.DVRProxy.Core.SubDeviceType Convert(VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType type)
        {
            switch (type)
            {
                case VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.AlarmInput:
                    return VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_AlarmInput;
                case VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.AudioInput:
                    return VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_AudioInput;
                case VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.AudioOutput:
                    return VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_AudioOutput;
                case VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.Relay:
                    return VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_Relay;
                case VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.VideoInput:
                    return VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_VideoInput;
                case VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.VideoOutput:
                    return VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_VideoOutput;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The service-side compression mapping for picture records. Unlike the proxy overload, it
        /// throws on an unknown codec, so one unrecognised frame stops the whole conversion of a
        /// record array.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.VideoComprType ConvertVideoComprType(tVideoComprAlg comprAlg)
        {
            switch (comprAlg)
            {
                case tVideoComprAlg.Jpeg:
                    return VideoSDKs.DVR.DVRService.DataContracts.VideoComprType.Jpeg;
                case tVideoComprAlg.Mpeg4:
                    return VideoSDKs.DVR.DVRService.DataContracts.VideoComprType.Mpeg4;
                case tVideoComprAlg.Mpeg4_VCS:
                    return VideoSDKs.DVR.DVRService.DataContracts.VideoComprType.Mpeg4VCS;
                case tVideoComprAlg.Bmp:
                    return VideoSDKs.DVR.DVRService.DataContracts.VideoComprType.Bmp;
                case tVideoComprAlg.TamperRef_v10:
                    return VideoSDKs.DVR.DVRService.DataContracts.VideoComprType.TamperRef_v10;
                case tVideoComprAlg.VidUncompr:
                    return VideoSDKs.DVR.DVRService.DataContracts.VideoComprType.Raw;
                case tVideoComprAlg.H264:
                    return VideoSDKs.DVR.DVRService.DataContracts.VideoComprType.H264;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns null for a null record, which lets the array converter keep array positions for
        /// missing entries. The frame bytes are copied out of the COM record into a new managed
        /// array that the ImageItem owns.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.ImageItem Convert(VideoInput videoInput, IPictureRecord pictureRecord)
        {
            if (pictureRecord != null)
            {
                var imageItem = new VideoSDKs.DVR.DVRService.DataContracts.ImageItem();

                imageItem.ComprType = Converter.ConvertVideoComprType(pictureRecord.EncodingMethod);
                // FrameNumber is cast to int in an unchecked context, so a value beyond
                // int.MaxValue would wrap to a negative number.
                imageItem.FrameNumber = (int)pictureRecord.FrameNumber;
                imageItem.Data = new byte[pictureRecord.FrameSize];
                // CopyFrame writes into the managed buffer starting at the reference to element 0,
                // so the buffer must already be FrameSize bytes long, as allocated just above. A
                // FrameSize of zero makes the element-0 indexer throw IndexOutOfRangeException
                // before the copy runs.
                pictureRecord.CopyFrame(ref imageItem.Data[0]);
                // Frames numbered 0 or 1 are flagged as key items and every later number is not.
                // For example, FrameNumber 1 gives true and 2 gives false.
                imageItem.IsKeyItem = pictureRecord.FrameNumber <= 1;
                imageItem.TimeStamp = Converter.Convert(pictureRecord.TimeStamp);

                // MdInformation is returned as a plain COM object, so it is cast to IMdInfoVistar.
                var mdInfo = pictureRecord.MdInformation as IMdInfoVistar;
                // When the motion information is absent or does not implement that interface, the
                // item is returned with no MotionInfo. The VideoInput dimensions are then left
                // untouched.
                if (mdInfo != null)
                {
                    var motionDetectionInfo = new VideoSDKs.DVR.DVRService.DataContracts.MotionDetectionInfo()
                    {
                        DimX = mdInfo.DimX,
                        DimY = mdInfo.DimY,
                        DetectionType = VideoSDKs.DVR.DVRService.DataContracts.MotionDetectionType.ChangedCells,
                        MotionData = new byte[mdInfo.Size],
                    };

                    // store the dimensions last seen
                    videoInput.DetectorCellsDimX = motionDetectionInfo.DimX;
                    // The dimensions are written before the cell copy, so they are already updated
                    // even if CopyDetectorCells then throws. Over an array of records, the
                    // VideoInput ends up holding the values from the last record that carried
                    // motion data.
                    videoInput.DetectorCellsDimY = motionDetectionInfo.DimY;

                    mdInfo.CopyDetectorCells(ref motionDetectionInfo.MotionData[0]);

                    imageItem.MotionInfo = motionDetectionInfo;
                }

                return imageItem;
            }

            return null;
        }

        /// <summary>
        /// Returns an array of the same length as records, with positions kept. A null records
        /// argument gives null, not an empty array.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.ImageItem[] ConvertPictureRecords(VideoInput videoInput, object[] records)
        {

            if (records != null)
            {
                var imageItems = new VideoSDKs.DVR.DVRService.DataContracts.ImageItem[records.Length];

                var i = 0;
                // The foreach casts each element to IPictureRecord. An element that does not
                // implement the interface throws InvalidCastException, while a null element passes
                // the cast and yields a null slot from Convert.
                foreach (IPictureRecord picture in records)
                {
                    imageItems[i++] = Converter.Convert(videoInput, picture);
                }
                return imageItems;
            }

            return null;
        }

        /// <summary>
        /// The service-side codec mapping. It throws on an unknown value, unlike the proxy mapping,
        /// which falls back to G711u.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.AudioComprType ConvertAudioComprType(tAudioComprAlg comprAlg)
        {
            switch (comprAlg)
            {
                case CommonInterfacesLib.tAudioComprAlg.AudUncompr:
                    return VideoSDKs.DVR.DVRService.DataContracts.AudioComprType.Uncompr;
                case CommonInterfacesLib.tAudioComprAlg.G711a:
                    return VideoSDKs.DVR.DVRService.DataContracts.AudioComprType.G711a;
                case CommonInterfacesLib.tAudioComprAlg.G711u:
                    return VideoSDKs.DVR.DVRService.DataContracts.AudioComprType.G711u;
                case CommonInterfacesLib.tAudioComprAlg.G726_Grabber:
                    return VideoSDKs.DVR.DVRService.DataContracts.AudioComprType.G726_Grabber;
                case CommonInterfacesLib.tAudioComprAlg.G726_PC:
                    return VideoSDKs.DVR.DVRService.DataContracts.AudioComprType.G726_PC;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The service-side sample-format mapping, which matches members by name and throws on any
        /// value beyond the three listed.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.AudioSampleType ConvertSampleType(tAudioSampleParams type)
        {
            switch (type)
            {
                case tAudioSampleParams.K16b16m:
                    return VideoSDKs.DVR.DVRService.DataContracts.AudioSampleType.K16b16m;
                case tAudioSampleParams.K8b16m:
                    return VideoSDKs.DVR.DVRService.DataContracts.AudioSampleType.K8b16m;
                case tAudioSampleParams.K8b8m:
                    return VideoSDKs.DVR.DVRService.DataContracts.AudioSampleType.K8b8m;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Mirrors the picture converter. A null record gives null, the sample bytes are copied
        /// into a buffer of SampleSize bytes, and either mapping throwing aborts the conversion
        /// with no item returned.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.AudioItem Convert(IAudioRecord audioRecord)
        {
            if (audioRecord != null)
            {
                var audioItem = new VideoSDKs.DVR.DVRService.DataContracts.AudioItem();

                audioItem.ComprType = Converter.ConvertAudioComprType(audioRecord.EncodingMethod);
                audioItem.SampleType = Converter.ConvertSampleType(audioRecord.SampleParameters);
                audioItem.Data = new byte[audioRecord.SampleSize];
                // CopySample fills the buffer from its first element, so SampleSize must be at
                // least 1. A zero size makes the element-0 indexer throw IndexOutOfRangeException.
                audioRecord.CopySample(ref audioItem.Data[0]);
                audioItem.TimeStamp = Converter.Convert(audioRecord.TimeStamp);

                return audioItem;
            }

            return null;
        }

        /// <summary>
        /// Same length and positions as the input, and null in gives null out. Unlike the picture
        /// version, no VideoInput is touched.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.AudioItem[] ConvertAudioRecords(object[] records)
        {
            if (records != null)
            {
                var audioItems = new VideoSDKs.DVR.DVRService.DataContracts.AudioItem[records.Length];

                var i = 0;
                // The foreach cast throws InvalidCastException for an element that does not
                // implement IAudioRecord. A null element becomes a null entry.
                foreach (IAudioRecord audio in records)
                {
                    audioItems[i++] = Converter.Convert(audio);
                }
                return audioItems;
            }

            return null;
        }

        /// <summary>
        /// The timeline arrives as an array of integer flag sets; both TimelineItem enums use the
        /// same bits. Null gives null.
        /// </summary>
        public static T[] ConvertTimeline<T>(object timeline)
        {
            if (timeline == null)
                return null;
            // Any non-Array argument throws InvalidCastException. Cast<object> lets a non-generic
            // or multi-dimensional Array be enumerated. Each element is widened to int and then
            // boxed as T with that numeric value, so a byte element 5 becomes a T whose underlying
            // value is 5. Values with no named member are kept as they are.
            return ((Array)timeline).Cast<object>().Select(item => (T)Enum.ToObject(typeof(T), System.Convert.ToInt32(item))).ToArray();
        }

        /// <summary>
        /// The service contract counterpart of the playback granularity mapping, giving the same
        /// six DB resolutions, with anything else throwing.
        /// </summary>
        public static enumTimelineResolution Convert(VideoSDKs.DVR.DVRService.DataContracts.Granularity granularity)
        {
            switch (granularity)
            {
                case VideoSDKs.DVR.DVRService.DataContracts.Granularity.Day:
                    return enumTimelineResolution.Timeline_Day;

                case VideoSDKs.DVR.DVRService.DataContracts.Granularity.Hour:
                    return enumTimelineResolution.Timeline_Hour;

                case VideoSDKs.DVR.DVRService.DataContracts.Granularity.Minute:
                    return enumTimelineResolution.Timeline_Minute;

                case VideoSDKs.DVR.DVRService.DataContracts.Granularity.Second:
                    return enumTimelineResolution.Timeline_Second;

                case VideoSDKs.DVR.DVRService.DataContracts.Granularity.TenMinutes:
                    return enumTimelineResolution.Timeline_10Minutes;

                case VideoSDKs.DVR.DVRService.DataContracts.Granularity.TenSeconds:
                    return enumTimelineResolution.Timeline_10Seconds;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Matches the playback event mapping, including Alarm becoming Event_Trigger, but it has
        /// only the six listed cases. Any other value, including one meaning none, throws instead
        /// of giving Event_Undefined.
        /// </summary>
        public static enumEventType Convert(VideoSDKs.DVR.DVRService.DataContracts.EventType value)
        {
            switch (value)
            {
                case VideoSDKs.DVR.DVRService.DataContracts.EventType.Alarm:
                    return enumEventType.Event_Trigger;
                case VideoSDKs.DVR.DVRService.DataContracts.EventType.AudioLoss:
                    return enumEventType.Event_AudioLoss;
                case VideoSDKs.DVR.DVRService.DataContracts.EventType.Continuous:
                    return enumEventType.Event_Continuous;
                case VideoSDKs.DVR.DVRService.DataContracts.EventType.Motion:
                    return enumEventType.Event_Motion;
                case VideoSDKs.DVR.DVRService.DataContracts.EventType.Protected:
                    return enumEventType.Event_Protected;
                case VideoSDKs.DVR.DVRService.DataContracts.EventType.VideoLoss:
                    return enumEventType.Event_VideoLoss;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Copies archive statistics into the contract. The disk-usage figures are cast to long
        /// explicitly, while AverageImgSize and RecordCount are assigned directly. The Id comes
        /// from the caller, and Name comes from the archive.
        /// </summary>
        public static PlaybackInfo Convert(Guid id, IArchiveInfoEx info)
        {
            return new PlaybackInfo()
            {
                Id = id,
                Name = info.Name,

                AverageImageSize  = info.AverageImgSize,
                ProtectedDataSize = (long)info.ProtectedDataSize, 
                ItemCount = info.RecordCount,
                UsedDiskSpace = (long)info.UsedDiskSpace,
                UsedSizeAppData = (long)info.UsedSizeAppData,
                UsedSizeAudio = (long)info.UsedSizeAudio,
                UsedSizeVideo = (long)info.UsedSizeVideo
            };
        }

        /// <summary>
        /// Same shape as the first DriveInfo overload, but the name comes from the Root string as
        /// it is rather than from a character code. This lets the second interface carry roots that
        /// are not a single letter.
        /// </summary>
        public static DriveInfo Convert(IDriveInfo2 info)
        {
            return new DriveInfo()
            {
                FreeSize = info.FreeSize,
                IsCompressed = info.IsCompressed,
                IsWriteable = info.IsWriteable,
                Name = info.Root,
                State = Converter.Convert(info.State),
                TotalSize = info.TotalSize,
                Type = Converter.Convert(info.Type),
                UsedSize = info.UsedSize,
            };

        }

        /// <summary>
        /// Three drive states map by name. Any other state throws, which also aborts both DriveInfo
        /// converters.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.DriveState Convert(enumDriveState value)
        {
            switch (value)
            {
                case enumDriveState.DriveDisabled:
                    return VideoSDKs.DVR.DVRService.DataContracts.DriveState.Disabled;
                case enumDriveState.DriveNotUsed:
                    return VideoSDKs.DVR.DVRService.DataContracts.DriveState.NotUsed;
                case enumDriveState.DriveUsed:
                    return VideoSDKs.DVR.DVRService.DataContracts.DriveState.Used;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Six drive kinds map by name, with the invalid kind mapped explicitly rather than thrown.
        /// Any value outside those six throws.
        /// </summary>
        public static VideoSDKs.DVR.DVRService.DataContracts.DriveType Convert(enumDriveType value)
        {
            switch (value)
            {
                case enumDriveType.CDRomDrive:
                    return VideoSDKs.DVR.DVRService.DataContracts.DriveType.CDRom;
                case enumDriveType.InvalidDrive:
                    return VideoSDKs.DVR.DVRService.DataContracts.DriveType.Invalid;
                case enumDriveType.LocalDrive:
                    return VideoSDKs.DVR.DVRService.DataContracts.DriveType.Local;
                case enumDriveType.RemoteDrive:
                    return VideoSDKs.DVR.DVRService.DataContracts.DriveType.Remote;
                case enumDriveType.RemovableDrive:
                    return VideoSDKs.DVR.DVRService.DataContracts.DriveType.Removable;
                case enumDriveType.UNCPath:
                    return VideoSDKs.DVR.DVRService.DataContracts.DriveType.UNCPath;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Converts VirtualInputRecord.
        /// </summary>
        public static VirtualInputMetadata Convert(IVirtualInputRecord virtualInputRecord)
        {
            // A null record gives null rather than throwing. The same guard opens each of the
            // metadata converters that follow.
            if (virtualInputRecord == null)
            {
                return null;
            }
            else
            {
                // The ten data strings are copied by reference with no trimming or null
                // replacement. The two times go through the file-time overload, so an out-of-range
                // DeviceTime throws from there.
                return new VirtualInputMetadata()
                {
                    DataString1 = virtualInputRecord.DataString1,
                    DataString2 = virtualInputRecord.DataString2,
                    DataString3 = virtualInputRecord.DataString3,
                    DataString4 = virtualInputRecord.DataString4,
                    DataString5 = virtualInputRecord.DataString5,
                    DataString6 = virtualInputRecord.DataString6,
                    DataString7 = virtualInputRecord.DataString7,
                    DataString8 = virtualInputRecord.DataString8,
                    DataString9 = virtualInputRecord.DataString9,
                    DataString10 = virtualInputRecord.DataString10,
                    DeviceId = virtualInputRecord.DeviceID,
                    TimeStamp = Converter.Convert(virtualInputRecord.TimeStamp),
                    ExtAlarmId = virtualInputRecord.ExtAlarmId,
                    DeviceTime = Converter.Convert(virtualInputRecord.DeviceTime)
                };

            }
        }

        /// <summary>
        /// Converts ATM Record
        /// </summary>
        public static AtmMetadata Convert(IATMDataRecord atmDataRecord)
        {
            if (atmDataRecord == null)
            {
                return null;
            }
            else
            {
                // Builds ATM metadata by copying the account, amount, bank-code and transaction
                // fields directly. Both file times go through the ulong-to-DateTime overload.
                return new AtmMetadata()
                {
                    AccountNo = atmDataRecord.AccountNo,
                    Amount = atmDataRecord.Amount,
                    BLZ = atmDataRecord.BLZ,
                    DeviceId = atmDataRecord.DeviceID,
                    DeviceTime = Converter.Convert(atmDataRecord.DeviceTime),
                    TimeStamp = Converter.Convert(atmDataRecord.TimeStamp),
                    TxnNo = atmDataRecord.TxnNo
                };
            }
        }

        /// <summary>
        /// The card-reader converter uses the same null guard and the same time handling as the ATM
        /// converter, but it carries a card number in place of an amount and transaction number.
        /// </summary>
        public static CardReaderMetadata Convert(ICardReaderRecord cardReaderRecord)
        {
            if (cardReaderRecord == null)
            {
                return null;
            }
            else
            {
                return new CardReaderMetadata()
                {
                    AccountNo = cardReaderRecord.AccountNo,
                    BLZ = cardReaderRecord.BLZ,
                    CreditCardNo = cardReaderRecord.CreditCardNo,
                    DeviceId = cardReaderRecord.DeviceID,
                    DeviceTime = Converter.Convert(cardReaderRecord.DeviceTime),
                    TimeStamp = Converter.Convert(cardReaderRecord.TimeStamp)
                };
            }

        }

        /// <summary>
        /// Builds POS metadata from the first POS record interface. The Fields array is flattened
        /// to a list of strings so the contract carries no COM variants.
        /// </summary>
        public static PosMetadata Convert(IPOSDataRecord posDataRecord)
        {
            if (posDataRecord == null)
            {
                return null;
            }
            else
            {
                return new PosMetadata()
                {
                    DeviceId = posDataRecord.DeviceID,
                    DeviceTime = Converter.Convert(posDataRecord.DeviceTime),
                    ExtAlarmId = posDataRecord.ExtAlarmId,
                    Fields = ((object[])posDataRecord.Fields ?? new object[0]).Select(x => x.ToString()).ToList(),  
                    TimeStamp = Converter.Convert(posDataRecord.TimeStamp)
                };
            }
        }

        /// <summary>
        /// Gives the same PosMetadata shape from the bridge record interface, with identical null
        /// handling, Fields flattening and time conversion. Both POS sources therefore look the
        /// same to callers.
        /// </summary>
        public static PosMetadata Convert(IPOSBridgeDataRecord posDataRecord)
        {
            if (posDataRecord == null)
            {
                return null;
            }
            else
            {
                return new PosMetadata()
                {
                    DeviceId = posDataRecord.DeviceID,
                    DeviceTime = Converter.Convert(posDataRecord.DeviceTime),
                    ExtAlarmId = posDataRecord.ExtAlarmId,
                    Fields = ((object[])posDataRecord.Fields ?? new object[0]).Select(x => x.ToString()).ToList(),
                    TimeStamp = Converter.Convert(posDataRecord.TimeStamp)
                };
            }
        }
    }
}
