using System;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts
{
    /// <summary>
    /// Long running task on a time range of one video input's archive
    /// </summary>
    [ServiceContract]
    public interface IModifyRange
    {
        [OperationContract]
        [FaultContract(typeof(WrongUserCredentialsException))]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(InvalidSubDeviceIdException))]
        void Initialize(UserCredentials userCredentials, Guid videoInputId);

        [OperationContract]
        void Cancel();

        [OperationContract]
        void GetStatus(out TaskStatus status, out int progress);
    }

    /// <summary>
    /// Checks a time range for manipulated records
    /// </summary>
    [ServiceContract]
    public interface IAuthentifyRange : IModifyRange
    {
        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        void AuthentifyRange(DateTime from, DateTime to);

        [OperationContract]
        bool GetManipulated(out RecType recType, out DateTime timeStamp);
    }

    /// <summary>
    /// Deletes a time range
    /// </summary>
    [ServiceContract]
    public interface IDeleteRange : IModifyRange
    {
        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        void DeleteRange(DateTime from, DateTime to);
    }
}
