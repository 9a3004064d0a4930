/*
 * Generic base for per-session archive playback of one stream type, where T is the record type
 * returned by the archive cursor. Initialize stores the input id, logs in, opens the input's
 * archive, creates a cursor for the stream chosen by GetStreamType, and returns the cursor's
 * settings. The remaining methods log and pass through to that cursor. Until Initialize has
 * created it, the Playback property turns every call into an AccessDeniedException fault.
 */
#region Usings

using System;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Ixdalin.DVR.DVRProxyDCOM;

#endregion

namespace Ixdalin.DVR.DVRService
{
    #region Usings

    using System.ServiceModel;
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

    #endregion
    public abstract class PlaybackBase<T> : ServiceBase
    {
        #region private variables

        private Guid videoInputId;
        private IPlayback<T> playback;
        #endregion

        #region Constructor

        public PlaybackBase(string instanceName)
            : base(instanceName)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only. Only Initialize assigns the field, and a second Initialize replaces the
        /// cursor.
        /// </summary>
        private IPlayback<T> Playback
        {
            get
            {
                if (playback == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }
                return playback;
            }
        }

        protected Guid VideoInputId
        {
            get { return videoInputId; }
            set { videoInputId = value; }
        }
        #endregion

        #region IPlayback Members

        public PlaybackSettings Initialize(UserCredentials userCredentials, Guid videoInputId)
        {
            this.logger.Debug("Initialize()");

            // Set before Authenticate because subclass overrides of CheckUserPermissions read
            // VideoInputId.
            this.VideoInputId = videoInputId;
            Authenticate(userCredentials);
            var archive = DVR.Instance.GetArchive(videoInputId);

            this.logger.InstanceName = "Playback/" + archive.Name;
            // The cursor created for the subclass's stream must implement IPlayback<T>, or this
            // cast throws InvalidCastException.
            playback = (IPlayback<T>)archive.CreateArchiveCursor(GetStreamType());

            return GetSettings();
        }

        protected abstract ArchiveDataStreams GetStreamType();

        /// <summary>
        /// Builds a new PlaybackSettings from the cursor's current ItemCount and KeyItemsOnly, so
        /// it reflects any earlier SetSettings.
        /// </summary>
        public PlaybackSettings GetSettings()
        {
            this.logger.Debug("GetSettings()");

            PlaybackSettings playbackSettings = new PlaybackSettings();
            playbackSettings.ItemCount = Playback.ItemCount;
            playbackSettings.KeyItemsOnly = Playback.KeyItemsOnly;

            return playbackSettings;
        }

        /// <summary>
        /// Writes both values straight to the cursor, and the next Move call uses them.
        /// </summary>
        public void SetSettings(PlaybackSettings playbackSettings)
        {
            this.logger.Debug("SetSettings()");
            Playback.ItemCount = playbackSettings.ItemCount;
            Playback.KeyItemsOnly = playbackSettings.KeyItemsOnly;
        }

        /// <summary>
        /// The bool result and the out value come straight from the cursor.
        /// </summary>
        public bool GetFirstTimeStamp(out DateTime timeStamp)
        {
            this.logger.Debug("GetFirstTimeStamp()");

            return Playback.GetFirstTimeStamp(out timeStamp);
        }

        public bool GetLastTimeStamp(out DateTime timeStamp)
        {
            this.logger.Debug("GetLastTimeStamp()");

            return Playback.GetLastTimeStamp(out timeStamp);
        }

        /// <summary>
        /// Each Move method returns the cursor's array of T unchanged.
        /// </summary>
        public T[] MoveFirst()
        {
            this.logger.Debug("MoveFirst()");

            return Playback.MoveFirst();
        }

        public T[] MoveNext()
        {
            this.logger.Debug("MoveNext()");

            return Playback.MoveNext();
        }

        public T[] MoveTo(DateTime timeStamp)
        {
            this.logger.Debug("MoveTo()");

            return Playback.MoveTo(timeStamp);
        }

        public T[] MovePrevious()
        {
            this.logger.Debug("MovePrevious()");

            return Playback.MovePrevious();
        }

        public T[] MoveLast()
        {
            this.logger.Debug("MoveLast()");

            return Playback.MoveLast();
        }
        #endregion
    }
}
