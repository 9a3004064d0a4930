/*
 * Streams live audio from an IAudioCtrl to the sinks held by LiveStream, taking records in two
 * ways: the device pushes samples through OnSample, and the base worker thread runs GetLiveStream
 * to pull batches with RequestSample while subscribed. Both paths wrap each record as an AudioItem
 * and pass the array to the base LiveStreamEvent, which hands it to the sinks and signals the
 * worker again. The constructor registers this object for sample events and OnDispose unregisters
 * it, so Dispose is what releases that registration.
 */
using JobServerLib;
using Ixdalin.VideoSDKs.DVR.DVRProxy;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;
using System;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    internal class LiveAudioStream : LiveStream, _IAudioCtrlSampleEvents
    {
        private IAudioCtrl audioCtrl;

        internal LiveAudioStream(string name, IAudioCtrl audioCtrl)
            : base(name)
        {
            // Registers before the field is assigned; the field is still null until it returns,
            // so an early poll reaching audioCtrl fails and is logged by its catch.
            try
            {
                audioCtrl.RegisterEventInterfaces(null, this);
            }
            catch
            {
                // the base has started the worker thread already
                Dispose();
                throw;
            }
            this.audioCtrl = audioCtrl;
        }

        #region _IAudioCtrlSampleEvents Implementation

        public virtual void OnSample(IAudioRecord record)
        {
            // The array is created as IAudioItem[] behind an IItem[] reference, so each stored
            // element must be an IAudioItem at run time or the store throws
            // ArrayTypeMismatchException.
            Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IItem[] item = new Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IAudioItem[1];
            item[0] = new AudioItem((CommonInterfacesLib.IAudioRecord)record);
            LiveStreamEvent(item);
        }

        #endregion

        #region WorkerThreadEx handling

        protected virtual void OnLiveStreamEvent(object[] records)
        {
            Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IItem[] items = new Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IAudioItem[records.Length];
            for (int ndx = 0; ndx < records.Length; ndx++)
            {
                items[ndx] = new AudioItem((CommonInterfacesLib.IAudioRecord)records[ndx]);
            }
            LiveStreamEvent(items);
        }

        protected override void GetLiveStream(object state)
        {
            try
            {
                if (Subscribe)
                {
                    object records = null;
                    // A null result means there is no batch on this pass; a non-null value is cast
                    // to object[] below, and any failure here or in the conversion is only logged,
                    // so the worker thread keeps going.
                    audioCtrl.RequestSample(out records);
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
                audioCtrl.UnregisterEventInterfaces(null, this);
            }
            catch (Exception ex)
            {
                if (logger.Instance.IsWarnEnabled)
                {
                    logger.Instance.WarnFormat("{0}: exception in audioCtrl.UnregisterEventInterfaces() {1}", name, ex);
                }
            }
        }
    }
}
