using System;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts
{
    /// <summary>
    /// One sub-device (alarm input, relay, ...) and its state changes
    /// </summary>
    [ServiceContract]
    public interface ISubDevice : INotificationProvider
    {
        [OperationContract]
        [FaultContract(typeof(WrongUserCredentialsException))]
        [FaultContract(typeof(InvalidSubDeviceIdException))]
        SubDeviceInfo Initialize(UserCredentials userCredentials, Guid subDeviceId);

        [OperationContract]
        SubDeviceEvents GetEvents();
    }

    /// <summary>
    /// Live stream of a sub-device service, polled by IDVR.GetEvents (no service contract)
    /// </summary>
    public interface ILiveStream
    {
        bool KeyFramesOnly { set; }

        bool Subscribe { set; }

        /// <summary>
        /// The buffered items since the last call, or null if there are none
        /// </summary>
        LiveStreamEvent GetLiveStream();
    }
}
