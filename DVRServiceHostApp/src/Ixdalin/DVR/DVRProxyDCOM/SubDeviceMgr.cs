using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using JobServerLib;
using Core = Ixdalin.VideoSDKs.DVR.DVRProxy.Core;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    /// <summary>
    /// Owns the live sub-devices (video inputs, audio inputs, alarm inputs, relays) of the
    /// JobServer's live image: they are built on each connect and dropped on disconnect. It also
    /// receives the live image's reset callback.
    /// </summary>
    public class SubDeviceMgr : _ILiveImage2Events, IDisposable
    {
        /// <summary>
        /// Owner proxy; its SyncObject guards the sub-device list and its ConnectionMgr events
        /// drive this manager's lifecycle.
        /// </summary>
        private readonly DVRProxy dvrProxy;

        /// <summary>
        /// Swapped with Interlocked.Exchange so readers on other threads see either the old or the
        /// new reference.
        /// </summary>
        private ILiveImage5 liveImage;

        /// <summary>
        /// Rebuilt and replaced as a whole on connect, emptied on disconnect.
        /// </summary>
        private List<SubDevice> subDevices = new List<SubDevice>();

        public SubDeviceMgr(DVRProxy dvrProxy)
        {
            this.dvrProxy = dvrProxy;

            // Subscriptions are removed in Dispose; without that the connection manager would keep
            // this instance alive.
            dvrProxy.ConnectionMgr.ConnectionStateEvent += OnConnectionState;
            dvrProxy.ConnectionMgr.ConnectingEvent += OnConnecting;
            dvrProxy.ConnectionMgr.ConnectedEvent += OnConnected;
            dvrProxy.ConnectionMgr.CheckConnectionEvent += OnCheckConnection;
        }

        #region SubDevices

        /// <summary>
        /// A copy of the current list; empty while not connected.
        /// </summary>
        public Core.ISubDevice[] SubDevices
        {
            get
            {
                lock (dvrProxy.SyncObject)
                    return subDevices.ToArray();
            }
        }

        /// <summary>
        /// Returns null for an unknown id rather than throwing.
        /// </summary>
        public Core.ISubDevice this[Guid id]
        {
            get
            {
                lock (dvrProxy.SyncObject)
                {
                    foreach (SubDevice subDevice in subDevices)
                    {
                        if (subDevice.Id == id)
                            return subDevice;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Null while not connected; sub-devices fetch their controls through it.
        /// </summary>
        public ILiveImage5 LiveImage
        {
            get { return liveImage; }
            private set { Interlocked.Exchange(ref liveImage, value); }
        }

        #endregion

        #region _ILiveImage2Events

        /// <summary>
        /// The JobServer's configuration changed: the connection manager reconnects on its own
        /// thread, which rebuilds the sub-devices.
        /// </summary>
        void _ILiveImage2Events.OnReset()
        {
            Logger.Instance.Info("JobServer reset");
            dvrProxy.ConnectionMgr.RaiseResetEvent();
        }

        #endregion

        #region ConnectionMgr events

        private void OnConnectionState(object sender, ConnectionStateEventArgs eventArgs)
        {
            // Any state other than connected drops the live image and the sub-devices.
            if (eventArgs.ConnectionState != Core.ConnectionState.ConnectionState_Connected)
                Clear();
        }

        private void OnConnecting(object sender, CancelEventArgs e)
        {
            // Clear first so a failed attempt leaves no stale interfaces behind.
            Clear();

            ILiveImage5 liveImage = (ILiveImage5)dvrProxy.ConnectionMgr.GetInterface(typeof(ILiveImage5));

            // The JobServer is required; if it is missing the connection attempt is cancelled.
            if (liveImage != null)
            {
                liveImage.RegisterEventInterface(this);
                LiveImage = liveImage;
                return;
            }

            Logger.Instance.Warn("JobServer not available");
            e.Cancel = true;
        }

        /// <summary>
        /// GetControlsEx gives an object[,] with one row per control, as GetArchives does: column 0
        /// the IID string of the info interface, column 1 the info object (IVideoInfo2, IAudioInfo,
        /// IInputInfo), column 2 the IID string of the control interface (IVideoCtrl, IAudioCtrl,
        /// IInputCtrl, or IOutputCtrl for a relay, whose object is also its IInputCtrl), column 3
        /// the control object. Rows of another kind are skipped.
        /// </summary>
        private void OnConnected(object sender, CancelEventArgs e)
        {
            ILiveImage5 liveImage = LiveImage;
            if (liveImage == null)
                return;

            object controls;
            liveImage.GetControlsEx(out controls);
            object[,] controlList = (object[,])controls;
            if (controlList == null)
                return;

            Guid IID_IVideoCtrl = GuidMgr.ToGuid(typeof(IVideoCtrl));
            Guid IID_IAudioCtrl = GuidMgr.ToGuid(typeof(IAudioCtrl));
            Guid IID_IInputCtrl = GuidMgr.ToGuid(typeof(IInputCtrl));
            Guid IID_IOutputCtrl = GuidMgr.ToGuid(typeof(IOutputCtrl));

            List<SubDevice> subDevices = new List<SubDevice>();
            for (int idx = controlList.GetLowerBound(0); idx <= controlList.GetUpperBound(0); idx++)
            {
                Guid iid = new Guid(controlList[idx, 2].ToString());
                object info = controlList[idx, 1];
                object ctrl = controlList[idx, 3];

                if (iid == IID_IVideoCtrl)
                {
                    // Video ids are the archives' CameraIDs, so a camera and its archive share one
                    // guid.
                    CommonInterfacesLib.IVideoInfo2 videoInfo = info as CommonInterfacesLib.IVideoInfo2;
                    IVideoCtrl videoCtrl = ctrl as IVideoCtrl;
                    if ((videoInfo != null) && (videoCtrl != null))
                        subDevices.Add(new VideoInput(dvrProxy, Converter.Convert(videoInfo, dvrProxy.GuidMgr.GetGuid(videoInfo.ID)), videoCtrl, videoInfo.AudioID, videoInfo.Dome));
                }
                else if (iid == IID_IAudioCtrl)
                {
                    // Audio ids are the ones GetAudioCtrl takes (see AudioInput.LiveStream).
                    CommonInterfacesLib.IAudioInfo audioInfo = info as CommonInterfacesLib.IAudioInfo;
                    IAudioCtrl audioCtrl = ctrl as IAudioCtrl;
                    if ((audioInfo != null) && (audioCtrl != null))
                        subDevices.Add(new AudioInput(dvrProxy, Converter.Convert(audioInfo, dvrProxy.GuidMgr.GetGuid(audioInfo.ID)), audioCtrl));
                }
                else if (iid == IID_IInputCtrl)
                {
                    CommonInterfacesLib.IInputInfo inputInfo = info as CommonInterfacesLib.IInputInfo;
                    IInputCtrl inputCtrl = ctrl as IInputCtrl;
                    if ((inputInfo != null) && (inputCtrl != null))
                        subDevices.Add(new AlarmInput(dvrProxy, Converter.Convert(inputInfo, dvrProxy.GuidMgr.GetGuid(inputInfo.ID)), inputCtrl));
                }
                else if (iid == IID_IOutputCtrl)
                {
                    // A relay reports its state through the input side of the same control.
                    CommonInterfacesLib.IInputInfo relayInfo = info as CommonInterfacesLib.IInputInfo;
                    IInputCtrl inputCtrl = ctrl as IInputCtrl;
                    if ((relayInfo != null) && (inputCtrl != null) && (ctrl is IOutputCtrl))
                        subDevices.Add(new Relay(dvrProxy, Converter.ConvertToRelayInfo(relayInfo, dvrProxy.GuidMgr.GetGuid(relayInfo.ID)), inputCtrl));
                }
            }

            // The new list is built outside the lock and swapped in with one assignment so lookups
            // never see it half filled.
            List<SubDevice> oldSubDevices;
            lock (dvrProxy.SyncObject)
            {
                oldSubDevices = this.subDevices;
                this.subDevices = subDevices;
            }
            DisposeSubDevices(oldSubDevices);

            Logger.Instance.InfoFormat("{0} sub-devices", subDevices.Count);
        }

        private void OnCheckConnection(object sender, CancelEventArgs e)
        {
            ILiveImage5 liveImage = LiveImage;
            if (liveImage == null)
            {
                e.Cancel = true;
                return;
            }

            // A COM failure here surfaces to the connection manager as a failed check.
            liveImage.CheckConnection();
        }

        #endregion

        /// <summary>
        /// Unregisters from the live image and disposes the sub-devices; unregistering may fail
        /// when the server is gone, which is only logged.
        /// </summary>
        private void Clear()
        {
            ILiveImage5 liveImage = Interlocked.Exchange(ref this.liveImage, null);
            if (liveImage != null)
            {
                try
                {
                    liveImage.UnregisterEventInterface(this);
                }
                catch (Exception ex)
                {
                    Logger.Instance.WarnFormat("exception in liveImage.UnregisterEventInterface(...) {0}", ex);
                }
            }

            List<SubDevice> oldSubDevices;
            lock (dvrProxy.SyncObject)
            {
                oldSubDevices = subDevices;
                subDevices = new List<SubDevice>();
            }
            DisposeSubDevices(oldSubDevices);
        }

        /// <summary>
        /// Runs outside the lock, since each sub-device unregisters from its COM control.
        /// </summary>
        private static void DisposeSubDevices(List<SubDevice> subDevices)
        {
            foreach (SubDevice subDevice in subDevices)
                subDevice.Dispose();
        }

        public void Dispose()
        {
            dvrProxy.ConnectionMgr.ConnectionStateEvent -= OnConnectionState;
            dvrProxy.ConnectionMgr.ConnectingEvent -= OnConnecting;
            dvrProxy.ConnectionMgr.ConnectedEvent -= OnConnected;
            dvrProxy.ConnectionMgr.CheckConnectionEvent -= OnCheckConnection;

            Clear();
        }
    }
}
