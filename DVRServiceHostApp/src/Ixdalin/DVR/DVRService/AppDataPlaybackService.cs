/*
 * Exposes the application data stream of a video input's archive for playback. It relies on
 * PlaybackBase for login, cursor creation and navigation.
 */
#region Usings

using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

#endregion

namespace Ixdalin.DVR.DVRService
{
    #region Usings

    using System.ServiceModel;
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

    #endregion

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class AppDataPlaybackService : PlaybackBase<AppDataRecord>, IAppDataPlayback
    {
        #region Constructor

        public AppDataPlaybackService(): base(typeof(AppDataPlaybackService).Name)
        {
        }
        #endregion

        #region IPlayback Members

        protected override ArchiveDataStreams GetStreamType()
        {
            return ArchiveDataStreams.ArchiveDataStreams_AppData;
        }

        /// <summary>
        /// Runs from Authenticate after PlaybackBase.Initialize has stored VideoInputId, so the
        /// archive data check applies to the requested input and happens before the base checks.
        /// </summary>
        protected override void CheckUserPermissions()
        {
            if (!this.UserPermission.ArchiveDataAllowed(VideoInputId))
                throw new FaultException<AccessDeniedException>(new AccessDeniedException());
            base.CheckUserPermissions();
        }
        #endregion
    }
}
