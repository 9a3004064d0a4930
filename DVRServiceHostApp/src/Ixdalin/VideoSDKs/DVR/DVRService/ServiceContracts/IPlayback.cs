using System;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts
{
    /// <summary>
    /// Playback of the audio recorded with a video input; each move returns at most ItemCount
    /// items, or null at the archive's ends
    /// </summary>
    [ServiceContract]
    public interface IAudioPlayback
    {
        [OperationContract]
        [FaultContract(typeof(WrongUserCredentialsException))]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(InvalidSubDeviceIdException))]
        PlaybackSettings Initialize(UserCredentials userCredentials, Guid videoInputId);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        PlaybackSettings GetSettings();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        void SetSettings(PlaybackSettings playbackSettings);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        bool GetFirstTimeStamp(out DateTime timeStamp);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        bool GetLastTimeStamp(out DateTime timeStamp);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AudioItem[] MoveFirst();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AudioItem[] MoveNext();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AudioItem[] MovePrevious();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AudioItem[] MoveLast();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AudioItem[] MoveTo(DateTime timeStamp);
    }

    /// <summary>
    /// Playback of the application data recorded with a video input; moves as IAudioPlayback
    /// </summary>
    [ServiceContract]
    public interface IAppDataPlayback
    {
        [OperationContract]
        [FaultContract(typeof(WrongUserCredentialsException))]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(InvalidSubDeviceIdException))]
        PlaybackSettings Initialize(UserCredentials userCredentials, Guid videoInputId);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        PlaybackSettings GetSettings();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        void SetSettings(PlaybackSettings playbackSettings);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        bool GetFirstTimeStamp(out DateTime timeStamp);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        bool GetLastTimeStamp(out DateTime timeStamp);

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AppDataRecord[] MoveFirst();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AppDataRecord[] MoveNext();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AppDataRecord[] MovePrevious();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AppDataRecord[] MoveLast();

        [OperationContract]
        [FaultContract(typeof(AccessDeniedException))]
        [FaultContract(typeof(DatabaseException))]
        AppDataRecord[] MoveTo(DateTime timeStamp);
    }
}
