using System;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using Ixdalin.DVR.DVRProxyDCOM;
using EventType = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.EventType;
using Granularity = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.Granularity;
using TimelineItem = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.TimelineItem;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// Per session without a ConcurrencyMode setting, so WCF's default single-threaded concurrency
    /// applies.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.PerSession)]
    public class PlaybackInfoService : ServiceBase, IPlaybackInfo
    {
        private Guid videoInputId;
        private IArchiveEx archive;
        
        public PlaybackInfoService() : base(typeof(PlaybackInfoService).Name) { }

        /// <summary>
        /// Until Initialize has succeeded this faults with access denied rather than a null
        /// reference.
        /// </summary>
        private IArchiveEx Archive
        {
            get
            {
                if (archive == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }

                return archive;
            }
        }

        #region IPlaybackInfo implementation
        public void Initialize(UserCredentials userCredentials, Guid videoInputId)
        {
            logger.Debug("Initialize()");

            // Stored before Authenticate because CheckUserPermissions, invoked during
            // authentication, tests archive rights for this id.
            this.videoInputId = videoInputId;
            Authenticate(userCredentials);
            archive = (IArchiveEx)DVR.Instance.GetArchive(videoInputId);

            // Dereferences archive, so a null archive from GetArchive fails here, before
            // initialized is set.
            logger.InstanceName = "PlaybackInfo/" + archive.Name;

            initialized = true;
        }

        #region Overrides
        /// <summary>
        /// Refuses the whole session unless the user may view this input's archive.
        /// </summary>
        protected override void CheckUserPermissions()
        {
            if (!UserPermission.ArchiveAllowed(videoInputId))
            {
                throw new FaultException<AccessDeniedException>(new AccessDeniedException());
            }

            base.CheckUserPermissions();
        }
        #endregion


        public TimelineItem[] GetTimeLineInfo(DateTime from, Granularity granularity, int itemCount)
        {
            logger.Debug("GetTimeLineInfo()");

            CheckInitialized();

            return Archive.GetTimeLineInfo(from, granularity, itemCount);
        }

        public bool GetNextEvent(EventType eventType, DateTime referenceTimestamp, out DateTime resultTimestamp)
        {
            logger.Debug("GetNextEvent()");

            CheckInitialized();

            return Archive.GetNextEvent(eventType, referenceTimestamp, out resultTimestamp);
        }

        public bool GetPreviousEvent(EventType eventType, DateTime referenceTimestamp, out DateTime resultTimestamp)
        {
            logger.Debug("GetPreviousEvent()");

            CheckInitialized();

            return Archive.GetPreviousEvent(eventType, referenceTimestamp, out resultTimestamp);
        }

        public PlaybackInfo GetPlaybackInfo()
        {
            logger.Debug("GetPlaybackInfo()");

            CheckInitialized();

            // Reads through the archive manager rather than the cached archive, so it works on the
            // id alone. It still requires Initialize to have passed.
            return DVR.Instance.DVRProxy.ArchiveMgr.GetPlaybackInfo(videoInputId);
        }

        public void GetResolutionOfDetectorCells(out int horizontal, out int vertical)
        {
            logger.Debug("GetResolutionOfDetectorCells()");

            CheckInitialized();

            // The cast assumes the id names a video input; other sub-device types would fail the
            // cast.
            var videoInput = (IVideoInputEx)DVR.Instance.GetSubDevice(videoInputId);

            horizontal = videoInput.DetectorCellsDimX;
            vertical = videoInput.DetectorCellsDimY;
        }
        #endregion
    }
}
