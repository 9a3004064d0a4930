using System;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts
{
    /// <summary>
    /// Session entry point: the recorder's sub-devices, its live streams and events
    /// </summary>
    [ServiceContract]
    public interface IDVR : INotificationProvider
    {
        [OperationContract]
        [FaultContract(typeof(WrongUserCredentialsException))]
        [FaultContract(typeof(AccessDeniedException))]
        DVRInfo Initialize(UserCredentials userCredentials);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(InvalidSubDeviceIdException))]
        void SubscribeLiveStreams(LiveStreamRequest[] requests);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        DatabaseInfo GetDatabaseInfo();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        DVREvents GetEvents();
    }

    /// <summary>
    /// Initialize returns a DVRInfo2 (known type of DVRInfo)
    /// </summary>
    [ServiceContract]
    public interface IDVR2 : IDVR
    {
    }
}
