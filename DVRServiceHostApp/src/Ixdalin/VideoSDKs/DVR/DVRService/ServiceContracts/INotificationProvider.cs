using System;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts
{
    /// <summary>
    /// Hold and wait times of the polling calls (GetEvents) of the derived contracts
    /// </summary>
    [ServiceContract]
    public interface INotificationProvider
    {
        [OperationContract]
        NotificationSettings GetSettings();

        [OperationContract]
        void SetSettings(NotificationSettings notificationSettings);
    }
}
