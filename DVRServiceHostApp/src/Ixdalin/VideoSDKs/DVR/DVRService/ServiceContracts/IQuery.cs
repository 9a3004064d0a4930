using System;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts
{
    /// <summary>
    /// Search of one video input's archive for motion in the given detector cells
    /// </summary>
    [ServiceContract]
    public interface IMotionQuery
    {
        [OperationContract]
        [FaultContract(typeof(WrongUserCredentialsException))]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(InvalidSubDeviceIdException))]
        void Initialize(UserCredentials userCredentials, Guid videoInputId);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        void Execute(bool[] detectorCells, DateTime from, DateTime to);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        void Cancel();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        MotionQueryHit[] GetHits(int from, int to);
    }

    /// <summary>
    /// Search of one video input's archive for application data field values
    /// </summary>
    [ServiceContract]
    public interface IAppDataQuery
    {
        [OperationContract]
        [FaultContract(typeof(WrongUserCredentialsException))]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(InvalidSubDeviceIdException))]
        void Initialize(UserCredentials userCredentials, Guid videoInputId);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        string[] GetFieldNames();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        void Execute(AppDataField[] fieldsToSearch, DateTime from, DateTime to);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        void Cancel();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        AppDataQueryHit[] GetHits(int from, int to);
    }
}
