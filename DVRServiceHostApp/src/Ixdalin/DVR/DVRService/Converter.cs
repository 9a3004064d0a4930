using System;
using IxdalinDataContracts = Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
using ServiceDataContracts = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using DVRProxyInterfaces = Interop.DVRProxyInterfaces;
using System.Runtime.InteropServices;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// Maps recorder proxy types to the service's wire contracts and service field arrays back to
    /// COM objects. Every enum mapping except RecType throws on a value it does not list, so a
    /// value added to a proxy enum must also be added here.
    /// </summary>
    internal static class Converter
    {
        /// <summary>
        /// A null motion info maps to null, so images without motion data pass through without a
        /// fault.
        /// </summary>
        public static ServiceDataContracts.MotionDetectionInfo Convert(IxdalinDataContracts.IMotionInfo motionInfo)
        {
            if (motionInfo != null)
            {
                return new ServiceDataContracts.MotionDetectionInfo()
                {
                    DimX = motionInfo.DimX,
                    DimY = motionInfo.DimY,
                    MotionData = motionInfo.MotionData,
                    DetectionType = Convert(motionInfo.MotionType)
                };
            }
            return null;
        }

        /// <summary>
        /// The image item itself must not be null. Only its MotionInfo may be null, and that case
        /// is handled by the overload above.
        /// </summary>
        public static ServiceDataContracts.ImageItem Convert(IxdalinDataContracts.IImageItem imageItem)
        {
            return new ServiceDataContracts.ImageItem()
            {
                Data = imageItem.ImageData,
                TimeStamp = imageItem.timestamp,
                ComprType = Convert(imageItem.ComprType),
                FrameNumber = imageItem.FrameNumber,
                IsKeyItem = imageItem.IsKeyItem,
                MotionInfo = Convert(imageItem.MotionInfo),                
            };
        }

        /// <summary>
        /// Each case maps by name, not by numeric value, so the two enums may differ in order or
        /// numbering.
        /// </summary>
        public static ServiceDataContracts.VideoComprType Convert(IxdalinDataContracts.VideoComprType comprType)
        {
            switch (comprType)
            {
                case IxdalinDataContracts.VideoComprType.VideoComprType_Bmp:
                    return ServiceDataContracts.VideoComprType.Bmp;
                case IxdalinDataContracts.VideoComprType.VideoComprType_H264:
                    return ServiceDataContracts.VideoComprType.H264;
                case IxdalinDataContracts.VideoComprType.VideoComprType_Jpeg:
                    return ServiceDataContracts.VideoComprType.Jpeg;
                case IxdalinDataContracts.VideoComprType.VideoComprType_Mpeg4:
                    return ServiceDataContracts.VideoComprType.Mpeg4;
                case IxdalinDataContracts.VideoComprType.VideoComprType_Mpeg4VCS:
                    return ServiceDataContracts.VideoComprType.Mpeg4VCS;
                case IxdalinDataContracts.VideoComprType.VideoComprType_Raw:
                    return ServiceDataContracts.VideoComprType.Raw;
                case IxdalinDataContracts.VideoComprType.VideoComprType_TamperRef_v10:
                    return ServiceDataContracts.VideoComprType.TamperRef_v10;
                default:
                    // An unlisted compression type faults the whole image conversion rather than
                    // sending an undefined value to the client.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The None member is mapped explicitly, so "no motion" is a valid value and does not
        /// throw.
        /// </summary>
        public static ServiceDataContracts.MotionDetectionType Convert(IxdalinDataContracts.MotionInfoType type)
        {
            switch (type)
            {
                case IxdalinDataContracts.MotionInfoType.MotionInfoType_ChangedCells:
                    return ServiceDataContracts.MotionDetectionType.ChangedCells;
                case IxdalinDataContracts.MotionInfoType.MotionInfoType_IVND:
                    return ServiceDataContracts.MotionDetectionType.IVMD;
                case IxdalinDataContracts.MotionInfoType.MotionInfoType_None:
                    return ServiceDataContracts.MotionDetectionType.None;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The item must not be null. The compression type and the sample type must both be listed
        /// values, or the conversion throws.
        /// </summary>
        public static ServiceDataContracts.AudioItem Convert(IxdalinDataContracts.IAudioItem item)
        {
            return new ServiceDataContracts.AudioItem()
            {
                Data = item.AudioData,
                IsKeyItem = item.IsKeyItem,
                TimeStamp = item.timestamp,
                ComprType = Convert(item.ComprType),
                SampleType = Convert(item.SampleType)
            };
        }

        /// <summary>
        /// Unlike RecType, an unknown audio codec throws instead of falling back to a default.
        /// </summary>
        public static ServiceDataContracts.AudioComprType Convert(IxdalinDataContracts.AudioComprType type)
        {
            switch (type)
            {
                case IxdalinDataContracts.AudioComprType.AudioComprType_AudUncompr:
                    return ServiceDataContracts.AudioComprType.Uncompr;
                case IxdalinDataContracts.AudioComprType.AudioComprType_G711a:
                    return ServiceDataContracts.AudioComprType.G711a;
                case IxdalinDataContracts.AudioComprType.AudioComprType_G711u:
                    return ServiceDataContracts.AudioComprType.G711u;
                case IxdalinDataContracts.AudioComprType.AudioComprType_G726_Grabber:
                    return ServiceDataContracts.AudioComprType.G726_Grabber;
                case IxdalinDataContracts.AudioComprType.AudioComprType_G726_PC:
                    return ServiceDataContracts.AudioComprType.G726_PC;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Only the three listed sample formats are accepted. Any other value throws.
        /// </summary>
        public static ServiceDataContracts.AudioSampleType Convert(IxdalinDataContracts.AudioSampleType type)
        {
            switch (type)
            {
                case IxdalinDataContracts.AudioSampleType.AudioSampleType_K16b16m:
                    return ServiceDataContracts.AudioSampleType.K16b16m;
                case IxdalinDataContracts.AudioSampleType.AudioSampleType_K8b16m:
                    return ServiceDataContracts.AudioSampleType.K8b16m;
                case IxdalinDataContracts.AudioSampleType.AudioSampleType_K8b8m:
                    return ServiceDataContracts.AudioSampleType.K8b8m;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Every playback task state is listed. A new proxy state would throw here until it is
        /// mapped.
        /// </summary>
        public static ServiceDataContracts.TaskStatus Convert(Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus status)
        {
            switch (status)
            {
                case Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Cancelled:
                    return ServiceDataContracts.TaskStatus.Cancelled;
                case Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Completed:
                    return ServiceDataContracts.TaskStatus.Completed;
                case Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Error:
                    return ServiceDataContracts.TaskStatus.Error;
                case Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_None:
                    return ServiceDataContracts.TaskStatus.None;
                case Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus.TaskStatus_Pending:
                    return ServiceDataContracts.TaskStatus.Pending;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// This is the only mapping with a fallback. Any unlisted record type becomes None
        /// instead of throwing.
        /// </summary>
        public static ServiceDataContracts.RecType Convert(Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.RecType type)
        {
            switch (type)
            {
                case Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.RecType.RecType_Alarms:
                    return ServiceDataContracts.RecType.Alarms;
                case Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.RecType.RecType_AppData:
                    return ServiceDataContracts.RecType.AppData;
                case Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.RecType.RecType_Audio:
                    return ServiceDataContracts.RecType.Audio;
                case Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.RecType.RecType_Video:
                    return ServiceDataContracts.RecType.Video;
                default:
                    return ServiceDataContracts.RecType.None;
            }
        }

        /// <summary>
        /// A null input array returns null, and an empty array returns an empty array. Output order
        /// matches input order one to one.
        /// </summary>
        public static DVRProxyInterfaces.AppDataField[] Convert(ServiceDataContracts.AppDataField[] fields)
        {
            if (fields != null)
            {
                DVRProxyInterfaces.AppDataField[] appDataFields = 
                    new DVRProxyInterfaces.AppDataField[fields.Length];

                for (int i = 0; i < fields.Length; ++i)
                {
                    ServiceDataContracts.AppDataField field = fields[i];
                    // Each field is a fresh COM object created from its CLSID, because the proxy
                    // interface cannot be constructed directly. Creation throws if that class is
                    // neither configured for the CLSID nor registered on the machine.
                    DVRProxyInterfaces.AppDataField appDataField =
                        (DVRProxyInterfaces.AppDataField)Activator.CreateInstance(ComActivation.GetTypeFromCLSID(new
                            Guid("EDC04EA9-2E78-4B9E-B8FE-4894AA5DF8CE")));
                    appDataField.Name = field.Name;                    
                    appDataField.Value = field.Value;
                    appDataFields[i] = appDataField;
                }

                return appDataFields;
            }

            return null;
        }
    }
}
