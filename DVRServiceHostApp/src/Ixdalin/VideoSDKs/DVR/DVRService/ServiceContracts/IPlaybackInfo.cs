using System;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts
{
    /// <summary>
    /// Timeline and events of one video input's archive
    /// </summary>
    [ServiceContract]
    public interface IPlaybackInfo
    {
        [OperationContract]
        [FaultContract(typeof(WrongUserCredentialsException))]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(InvalidSubDeviceIdException))]
        void Initialize(UserCredentials userCredentials, Guid videoInputId);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        TimelineItem[] GetTimeLineInfo(DateTime from, Granularity granularity, int itemCount);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        bool GetNextEvent(EventType eventType, DateTime referenceTimestamp, out DateTime resultTimestamp);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        bool GetPreviousEvent(EventType eventType, DateTime referenceTimestamp, out DateTime resultTimestamp);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        PlaybackInfo GetPlaybackInfo();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(InvalidSubDeviceIdException))]
        void GetResolutionOfDetectorCells(out int horizontal, out int vertical);
    }
}
