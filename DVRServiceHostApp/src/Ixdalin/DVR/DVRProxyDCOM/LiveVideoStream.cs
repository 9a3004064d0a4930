/*
 * Streams live pictures from an IVideoCtrl to the LiveStream sinks, both through pushed OnPicture
 * callbacks and through batches that the base worker pulls with RequestPicture while subscribed.
 * Each record becomes an ImageItem, and the array goes to the base LiveStreamEvent. Before each
 * pull, the worker applies any change in KeyItemsOnly to the device as IFrameOnly, provided the
 * control also implements IVideoCtrl2. The constructor registers for picture events and OnDispose
 * unregisters them.
 */
using JobServerLib;
using Ixdalin.VideoSDKs.DVR.DVRProxy;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;
using System;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    internal class LiveVideoStream : LiveStream, _IVideoCtrlPictureEvents
    {
        private IVideoCtrl videoCtrl;
        /// <summary>
        /// Holds the last KeyItemsOnly value applied to the device. It starts false, so a false
        /// setting needs no device call at first.
        /// </summary>
        private bool currentKeyItemsOnly;

        internal LiveVideoStream(string name, IVideoCtrl videoCtrl)
            : base(name)
        {
            try
            {
                videoCtrl.RegisterEventInterfaces(null, this);
            }
            catch
            {
                // the base has started the worker thread already
                Dispose();
                throw;
            }
            this.videoCtrl = videoCtrl;
        }

        #region _IVideoCtrlPictureEvents Implementation

        public virtual void OnPicture(IPictureRecord record)
        {
            Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IItem[] item = new Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IImageItem[1];
            item[0] = new ImageItem((CommonInterfacesLib.IPictureRecord)record);
            LiveStreamEvent(item);
        }

        #endregion

        #region WorkerThreadEx handling

        protected virtual void OnLiveStreamEvent(object[] records)
        {
            // The array is IImageItem[] behind an IItem[] reference, so each stored element must
            // be an IImageItem at run time or the store throws ArrayTypeMismatchException.
            Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IItem[] items = new Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IImageItem[records.Length];
            for (int ndx = 0; ndx < records.Length; ndx++)
            {
                items[ndx] = new ImageItem((CommonInterfacesLib.IPictureRecord)records[ndx]);
            }
            LiveStreamEvent(items);
        }

        protected override void GetLiveStream(object state)
        {
            try
            {
                if (Subscribe)
                {
                    // Example: setting KeyItemsOnly to true makes the next pass set IFrameOnly to
                    // true once; later passes skip this block until the value changes back.
                    if (currentKeyItemsOnly != KeyItemsOnly)
                    {
                        // The value is recorded even when IVideoCtrl2 is missing, so the warning
                        // below is logged once per change rather than on every pass.
                        currentKeyItemsOnly = KeyItemsOnly;
                        var videoCtrl2 = videoCtrl as IVideoCtrl2;
                        if (videoCtrl2 != null)
                        {
                            videoCtrl2.IFrameOnly = currentKeyItemsOnly;
                        }
                        else
                        {
                            if (logger.Instance.IsWarnEnabled)
                            {
                                logger.Instance.WarnFormat("{0}: KeyItemsOnly is not supported", name);
                            }
                        }
                    }
                    object records = videoCtrl.RequestPicture();
                    if (records != null)
                    {
                        OnLiveStreamEvent((object[])records);
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger.Instance.IsWarnEnabled)
                {
                    logger.Instance.WarnFormat("{0}: exception in GetLiveStream() {1}", name, ex);
                }
            }
        }

        #endregion

        protected override void OnDispose()
        {
            try
            {
                videoCtrl.UnregisterEventInterfaces(null, this);
            }
            catch (Exception ex)
            {
                if (logger.Instance.IsWarnEnabled)
                {
                    logger.Instance.WarnFormat("{0}: exception in videoCtrl.UnregisterEventInterfaces() {1}", name, ex);
                }
            }
        }
    }
}
