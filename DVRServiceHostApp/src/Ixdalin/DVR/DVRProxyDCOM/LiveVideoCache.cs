/*
 * Adapts a LiveVideoStream for one VideoInput so that live pictures go out as DVRService ImageItem
 * arrays through a .NET event, not through the base's sink list. Pictures pushed to OnPicture and
 * batches polled into OnLiveStreamEvent are both converted with Converter, debug-logged and raised
 * through the private LiveStreamEvent overload, which then signals the worker. Attaching the first
 * handler to LiveVideoStreamEvent turns Subscribe on, and detaching the last one turns it off,
 * which starts and stops the base polling. LiveVideoStreamEventArgs carries the converted items to
 * the handlers.
 */
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using JobServerLib;
using System;
using System.Text;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    public class LiveVideoStreamEventArgs : EventArgs
    {
        Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.ImageItem[] imageItems;

        public LiveVideoStreamEventArgs(Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.ImageItem[] imageItems)
        {
            this.imageItems = imageItems;
        }

        public Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.ImageItem[] ImageItems
        {
            get
            {
                return imageItems;
            }
        }
    }

    internal class LiveVideoCache : LiveVideoStream, ILiveVideoStream
    {
        private VideoInput videoInput;

        internal LiveVideoCache(VideoInput videoInput, IVideoCtrl videoCtrl)
            : base(videoInput.Name, videoCtrl)
        {
            this.videoInput = videoInput;
        }

        #region ILiveVideoStream Implementation

        private event EventHandler<LiveVideoStreamEventArgs> liveVideoStreamEvent;

        public override void OnPicture(IPictureRecord record)
        {
            // A null pushed picture is dropped here, and no event is raised for it.
            if (record != null)
            {
                Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.ImageItem[] imageItems = new Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.ImageItem[1];
                imageItems[0] = Converter.Convert(videoInput, (CommonInterfacesLib.IPictureRecord)record);
                Log(true, imageItems);
                LiveStreamEvent(new LiveVideoStreamEventArgs(imageItems));
            }
        }

        #endregion

        #region WorkerThreadEx handling

        private void Log(bool callback, Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.ImageItem[] imageItems)
        {
            if (logger.Instance.IsDebugEnabled)
            {
                foreach (var imageItem in imageItems)
                {
                    // "<-" marks a picture pushed through OnPicture and "->" marks a batch pulled
                    // by the worker thread.
                    logger.Instance.DebugFormat("{0} {1} {2}", name, callback ? "<-" : "->", imageItem.ToString());
                }
            }
        }

        protected override void OnLiveStreamEvent(object[] records)
        {
            Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.ImageItem[] imageItems = Converter.ConvertPictureRecords(videoInput, records);
            Log(false, imageItems);
            LiveStreamEvent(new LiveVideoStreamEventArgs(imageItems));
        }

        #endregion

        private void LiveStreamEvent(LiveVideoStreamEventArgs args)
        {
            // The delegate is copied first, so a handler removed on another thread between the
            // null check and the call cannot leave a null to invoke.
            var h = liveVideoStreamEvent;
            if (h != null)
            {
                h(this, args);
            }
            // Unlike the base LiveStreamEvent, this method does not check Subscribe first, but
            // SetRequest does, so nothing is signalled once the last handler is gone.
            SetRequest();
        }

        #region ILiveVideoStreamModelEvents Implementation

        public event EventHandler<LiveVideoStreamEventArgs> LiveVideoStreamEvent
        {
            add
            {
                lock (syncRoot)
                {
                    if (logger.Instance.IsDebugEnabled)
                    {
                        logger.Instance.DebugFormat("{0}: add LiveVideoStreamEventHandler", name);
                    }
                    liveVideoStreamEvent += value;
                    Subscribe = true;
                }
            }
            remove
            {
                lock (syncRoot)
                {
                    if (logger.Instance.IsDebugEnabled)
                    {
                        logger.Instance.DebugFormat("{0}: remove LiveVideoStreamEventHandler", name);
                    }
                    liveVideoStreamEvent -= value;
                    // The delegate becomes null only when every attached handler has been removed;
                    // for example, two adds followed by one remove leave Subscribe true.
                    if (liveVideoStreamEvent == null)
                    {
                        Subscribe = false;
                    }
                }
            }
        }

        #endregion
    }
}
