using System;
using System.ServiceModel;
using Ixdalin.DVR.DVRProxyDCOM;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using SubDeviceType = Ixdalin.VideoSDKs.DVR.DVRProxy.Core.SubDeviceType;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    ///     Wrapper class to connect to the DVR.
    /// </summary>
    public class DVR : IDisposable
    {
        #region Members

        /// <summary>
        ///     Singleton instance of the DVR.
        /// </summary>
        private static DVR instance =
            new DVR(new UserCredentials(SuperUser.User, SuperUser.Password));

        /// <summary>
        ///     The actual DVR proxy.
        /// </summary>
        private DVRProxy dvrProxy;

        /// <summary>
        ///     Indicates whether the connection was reset instead of disconnected.
        /// </summary>
        private bool reset;

        /// <summary>
        ///     Indicates whether the uPNP registrar was started.
        /// </summary>
        private bool registrarStarted;
        
        /// <summary>
        ///     Object for synchronization
        /// </summary>
        private object syncRoot = new object();

        #endregion

        #region Construction

        /// <summary>
        ///     Singleton ctor.</summary>
        public DVR(UserCredentials userCredentials)
        {
            // Create the proxy object
            dvrProxy = new DVRProxy(userCredentials, "localhost");
            // Both handlers are attached before Connect, so the first connection state change is
            // not missed.
            dvrProxy.ConnectionMgr.ResetEvent += OnReset;
            dvrProxy.ConnectionMgr.ConnectionStateEvent += OnConnectionState;

            // Connect to the DVR
            dvrProxy.Connection.Connect();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Obtains the dvr version.
        /// </summary>
        public Version Version
        {
            // The version is read from the connection manager on every call. It is used to
            // initialise the uPnP registrar once connected.
            get { return dvrProxy.ConnectionMgr.Version; }
        }

        /// <summary>
        ///     Obtains the underlying DVRProxy.
        ///     Note: the user should lock the proxy syncobject and should not assign null to
        ///     the DVR's proxy member
        /// </summary>
        public DVRProxy DVRProxy
        {
            get { return dvrProxy; }
        }

        #endregion

        #region Events

        /// <summary>
        ///     In case of connection busy, the connection to the dvr will be resetted.
        /// </summary>
        public event EventHandler ResetEvent
        {
            // Subscribers are attached straight to the proxy's event, so they run alongside the
            // private OnReset handler.
            add { dvrProxy.ConnectionMgr.ResetEvent += value; }
            remove { dvrProxy.ConnectionMgr.ResetEvent -= value; }
        }
        
        #endregion

        /// <summary>
        ///     This method is called whenever the dvr connection is resetted.
        /// </summary>
        private void OnReset(object sender, EventArgs e)
        {
            // The flag makes the next state changes skip stopping and restarting the WCF services,
            // so a reset does not tear them down.
            reset = true;
        }

        /// <summary>
        ///     Method to observe the connection state.
        /// </summary>
        private void OnConnectionState(object sender, ConnectionStateEventArgs e)
        {
            // A reset suppresses exactly one Start, and the flag is cleared on the next connect. A
            // disconnect that follows a reset without a reconnect leaves the services running.
            if (((IConnection)sender).IsConnected)
            {
                // Start the wcf services in case of a reconnect
                if (!reset)
                {
                    DVRServices.Start();
                }
                reset = false;

                // Start the uPNP registrar in case of the first connect
                if (!registrarStarted)
                {
                    // The registrar is initialised with the recorder version and started only on
                    // the first successful connection. Later reconnects leave it alone.
                    DVRuPNPRegistrar.Instance.Init(Version);
                    DVRuPNPRegistrar.Instance.Start();
                    registrarStarted = true;
                }
            }
            else
            {
                // Stop the wcf services, iff it is not a reset
                if (!reset)
                {
                    DVRServices.Stop();
                }
            }
        }

        /// <summary>
        /// Looks up the sub device under the proxy's sync object. An unknown id becomes a fault
        /// that is returned to the WCF client.
        /// </summary>
        public ISubDevice GetSubDevice(Guid subDeviceId)
        {
            lock (dvrProxy.SyncObject)
            {
                ISubDevice subDevice = dvrProxy.SubDeviceMgr[subDeviceId];
                if (subDevice == null)
                {
                    throw new FaultException<InvalidSubDeviceIdException>(new InvalidSubDeviceIdException());
                }
                return subDevice;
            }
        }

        /// <summary>
        /// Re-entering the same lock through GetSubDevice works because Monitor locks are reentrant
        /// on the same thread.
        /// </summary>
        public IArchive GetArchive(Guid videoInputId)
        {            
            lock (dvrProxy.SyncObject)
            {
                ISubDevice subDevice = GetSubDevice(videoInputId);

                // Check the device type
                if (subDevice.DeviceType != SubDeviceType.SubDeviceType_VideoInput)
                {
                    throw new FaultException<InvalidSubDeviceIdException>(new InvalidSubDeviceIdException());
                }

                // Get the archive from the subdevice
                Guid serviceGuid = GuidMgr.ToGuid(typeof(IArchive));
                // A null service means the archive is not available for this input. It is reported
                // as access denied, not as an invalid id.
                IArchive archive = (IArchive)subDevice.Factory.GetService(serviceGuid);
                if (archive == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }

                // Return the archive
                return archive;
            }
        }

        /// <summary>
        ///     DVR singleton accessor.
        /// </summary>
        public static DVR Instance
        {
            get { return instance; }
        }

        /// <summary>
        ///     Free all resources.
        /// </summary>
        public void Dispose()
        {
            // The registrar is stopped only if the first connect actually started it. The proxy is
            // disconnected before it is disposed.
            if (registrarStarted)
            {
                DVRuPNPRegistrar.Instance.Stop();
            }
            dvrProxy.Connection.Disconnect();
            dvrProxy.Dispose();
        }
    }
}
