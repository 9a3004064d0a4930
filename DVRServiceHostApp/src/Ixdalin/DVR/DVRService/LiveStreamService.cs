#region Using

using System.Collections.Generic;
using System.Threading;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;

#endregion

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// Sub-device of a DVRService session with a live stream: while subscribed, the items of the
    /// proxy's shared stream are buffered (up to MaxBufferSize, oldest dropped) and the
    /// session's notify event is set; GetEvents collects them through GetLiveStream.
    /// KeyFramesOnly filters per session, so the shared stream is left as other sessions need it.
    /// </summary>
    public abstract class LiveStreamService : SubDeviceService, ILiveStream
    {
        #region private variables

        private bool keyFramesOnly;
        private bool subscribed;
        private List<MediaItem> mediaItems = new List<MediaItem>();

        #endregion

        #region Constructor

        protected LiveStreamService(AutoResetEvent notifyEvent, Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice subDevice)
            : base(notifyEvent, subDevice)
        {
        }

        #endregion

        #region ILiveStream Members

        public bool KeyFramesOnly
        {
            set { keyFramesOnly = value; }
        }

        public bool Subscribe
        {
            set
            {
                lock (this.SyncRoot)
                {
                    if (subscribed != value)
                    {
                        subscribed = value;
                        // attaching a handler subscribes the shared stream, detaching the last one
                        // unsubscribes it
                        OnSubscribe(value);
                        mediaItems.Clear();
                    }
                }
            }
        }

        public LiveStreamEvent GetLiveStream()
        {
            lock (this.SyncRoot)
            {
                if (mediaItems.Count == 0)
                {
                    return null;
                }

                LiveStreamEvent liveStreamEvent = new LiveStreamEvent();
                liveStreamEvent.SubDeviceId = this.Id;
                liveStreamEvent.MediaItems = mediaItems.ToArray();
                mediaItems.Clear();
                return liveStreamEvent;
            }
        }

        #endregion

        #region Helpers

        protected abstract void OnSubscribe(bool subscribe);

        protected void AddMediaItems(MediaItem[] items)
        {
            lock (this.SyncRoot)
            {
                foreach (MediaItem item in items)
                {
                    if (keyFramesOnly && !item.IsKeyItem)
                    {
                        continue;
                    }

                    mediaItems.Add(item);
                    if (mediaItems.Count > Settings.MaxBufferSize)
                    {
                        mediaItems.RemoveAt(0);
                    }
                }

                if (mediaItems.Count > 0)
                {
                    this.SetNotifyEvent();
                }
            }
        }

        #endregion

        protected override void OnDispose()
        {
            this.Subscribe = false;
            base.OnDispose();
        }
    }
}
