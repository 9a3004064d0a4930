using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

namespace Ixdalin.DVR.DVRService
{
    [ServiceBehavior(
    InstanceContextMode = InstanceContextMode.PerSession)]
    public class AudioPlaybackService : PlaybackBase<AudioItem>, IAudioPlayback
    {
        public AudioPlaybackService() : base(typeof(AudioPlaybackService).Name) { }

        #region Overrides

        protected override ArchiveDataStreams GetStreamType()
        {
            return ArchiveDataStreams.ArchiveDataStreams_Audio; 
        }

        /// <summary>
        /// Playback of audio is checked against the archive right of the associated video input.
        /// </summary>
        protected override void CheckUserPermissions()
        {
            if (!UserPermission.ArchiveAllowed(VideoInputId))
            {
                throw new FaultException<AccessDeniedException>(new AccessDeniedException());
            }

            base.CheckUserPermissions();
        }
        #endregion
    }
}
