/*
 * Keeps one logged-on connection to a ConnectionServer COM object, created from a ProgID for the
 * given uri, and reports its state. Public calls such as Connect, Disconnect and RaiseResetEvent
 * only change the state or a flag and signal a worker thread. ConnectionProc runs on that thread
 * and does the COM activation, logon, version query and periodic checks. The state and its time
 * stamp change under syncObject, while the reset flag is guarded by the owning DVRProxy's
 * SyncObject. Each accepted state change is logged, then passed to the overridable hook, the COM
 * event sinks and the .NET ConnectionStateEvent, in that order.
 */
using System;
using System.Collections.Generic;

using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    public class ConnectionMgr : IConnection, IDisposable
    {
        UserCredentials     userInfo;
        /// <summary>
        /// Never null or empty after construction: an empty value becomes LocalHost, which LogOn
        /// treats as this machine for the super user.
        /// </summary>
        string              uri;

        /// <summary>
        /// Starts at the enum's default value, and only the ConnectionState setter changes it.
        /// </summary>
        ConnectionState     connectionState;
        /// <summary>
        /// Holds the construction time until the first accepted state change, then the UTC time of
        /// the latest change.
        /// </summary>
        DateTime            timeStamp = DateTime.UtcNow;
        DVRProxy            dvrProxy;
        ConnectionServerLib.IConnectionMgr
                            connectionMgr;
        Version             version;
        /// <summary>
        /// Guards connectionState and timeStamp inside the setter; events are raised only after
        /// this lock is released.
        /// </summary>
        object              syncObject = new object();

        WorkerThreadEx      thread;
        /// <summary>
        /// Set by RaiseResetEvent and cleared by ConnectionProc, both under the DVRProxy's
        /// SyncObject.
        /// </summary>
        bool                reset;

        /// <summary>
        /// COM-side listeners; they receive the DVRProxy, not this object, as the source of each
        /// change.
        /// </summary>
        SyncList<IConnectionEventSink> connectionStateEventCOM = new SyncList<IConnectionEventSink>();
        
        private event EventHandler<ConnectionStateEventArgs> connectionStateEvent;
        private event System.ComponentModel.CancelEventHandler  connectingEvent;
        private event System.ComponentModel.CancelEventHandler  connectedEvent;
        private event System.ComponentModel.CancelEventHandler  checkConnectionEvent;

        private event EventHandler resetEvent;

        public ConnectionMgr(UserCredentials userInfo, string uri, DVRProxy dvrProxy)
        {
            this.userInfo  = userInfo;
            this.uri       = uri;
            if(string.IsNullOrEmpty(uri))
                this.uri   = "LocalHost";
            this.dvrProxy  = dvrProxy;


            // ConnectionProc runs on this thread; Connect and RaiseResetEvent signal it through
            // its SyncEvent.
            thread = new WorkerThreadEx("ConnectionThread", ConnectionProc, 5000);
            thread.Start();
        }

        public string Uri
        {
            get { return uri; }
        }

        public ConnectionState ConnectionState
        {
            get
            {
                return connectionState;
            }

            // Once the state is Unknown or Disconnected, only a move to Connecting is accepted; any
            // other change is dropped without an event until Connect runs.
            private set
            {
                bool    connectionStateChanged = false;

                lock (syncObject)
                {
                    if (connectionState != value)
                    {
                        // For example, Disconnected to Connected is rejected, so a logon that
                        // finishes after Disconnect cannot mark the link live, while Connected to
                        // Disconnected is accepted.
                        if (   (   connectionState != ConnectionState.ConnectionState_Unknown
                                && connectionState != ConnectionState.ConnectionState_Disconnected)
                            || value           == ConnectionState.ConnectionState_Connecting)
                        {
                            connectionState  = value;
                            timeStamp        = DateTime.UtcNow;
                            connectionStateChanged = true;
                        }
                    }
                }

                // Raising outside the lock means other threads are not kept waiting on syncObject
                // while handlers run.
                if (connectionStateChanged)
                    RaiseConnectionStateEvent(value);
            }
        }

        public DateTime TimeOfLastStateChange
        {
            get
            {
                return timeStamp;
            }
        }

        public void Connect()
        {
            ConnectionState = ConnectionState.ConnectionState_Connecting;
            // Only wakes the worker; activation and logon happen in Connecting on that thread, so
            // the state stays Connecting until then.
            thread.SyncEvent.Set();
        }

        public void Disconnect()
        {
            ConnectionState = ConnectionState.ConnectionState_Disconnected;
            // Dropping the server reference makes GetInterface return null at once; the worker
            // does nothing in Disconnected unless a reset is pending.
            Clear();
        }

        public bool IsConnected { get { return ConnectionState == ConnectionState.ConnectionState_Connected; } }

        public void AddEventSink(IConnectionEventSink eventSink)
        {
            connectionStateEventCOM.Add(eventSink);
        }

        public void RemoveEventSink(IConnectionEventSink eventSink)
        {
            connectionStateEventCOM.Remove(eventSink);
        }

        public event EventHandler ResetEvent
        {
            add { resetEvent += value; }
            remove { resetEvent -= value; }
        }

        public void RaiseResetEvent()
        {

            // Uses the proxy's lock, not syncObject, because ConnectionProc holds that same lock
            // while it handles the flag.
            lock(dvrProxy.SyncObject)
            {
                reset = true;
            }
            thread.SyncEvent.Set();
        }

        private void RaiseConnectionStateEvent(ConnectionState state)
        {
            Logger.Instance.Info(ToString());

            OnConnectionState(state);

            // COM sinks are called after the OnConnectionState hook and before the .NET event.
            foreach(IConnectionEventSink eventSink in connectionStateEventCOM)
                eventSink.ConnectionStateChanged(dvrProxy, state);

            EventHandler<ConnectionStateEventArgs> e = connectionStateEvent;
            if(e != null)
                e(this, new ConnectionStateEventArgs(state));
        }

        protected virtual void OnConnectionState(ConnectionState state)
        {
        }

        public event EventHandler<ConnectionStateEventArgs> ConnectionStateEvent
        {
            add { connectionStateEvent += value; }
            remove { connectionStateEvent -= value; }
        }

        public event System.ComponentModel.CancelEventHandler ConnectingEvent
        {
            add { connectingEvent += value; }
            remove { connectingEvent -= value; }
        }

        public event System.ComponentModel.CancelEventHandler ConnectedEvent
        {
            add { connectedEvent += value; }
            remove { connectedEvent -= value; }
        }

        public event System.ComponentModel.CancelEventHandler CheckConnectionEvent
        {
            add { checkConnectionEvent += value; }
            remove { checkConnectionEvent -= value; }
        }


        /// <summary>
        /// Calls the handlers one at a time with one shared CancelEventArgs. The first handler that
        /// sets Cancel stops the rest and throws, and ConnectionProc turns that into a new
        /// Connecting pass.
        /// </summary>
        private void RaiseCancelEvent(System.ComponentModel.CancelEventHandler eventHandler)
        {
            if (eventHandler != null)
            {
                System.ComponentModel.CancelEventArgs ea = new System.ComponentModel.CancelEventArgs();

                foreach (System.ComponentModel.CancelEventHandler d in eventHandler.GetInvocationList())
                {
                    d(this, ea);
                    if(ea.Cancel)
                        throw new ApplicationException("Event is cancelled");
                }
            }
        }

        private void RaiseConnectingEvent()
        {
            // Skipped if a Disconnect has changed the state since the logon began.
            if(ConnectionState == ConnectionState.ConnectionState_Connecting)
                RaiseCancelEvent(connectingEvent);
        }

        private void RaiseConnectedEvent()
        {
            // Same guard as RaiseConnectingEvent, checked again after the connecting handlers have
            // run.
            if(ConnectionState == ConnectionState.ConnectionState_Connecting)
                RaiseCancelEvent(connectedEvent);
        }

        private void RaiseCheckConnectionEvent()
        {
            // No state test here, because CheckConnection already requires Connected and a server
            // object.
            RaiseCancelEvent(checkConnectionEvent);
        }

        public UserCredentials UserInfo { get { return userInfo; } }

        public Version Version { get { return version; } }

        public object GetInterface(Type type)
        {
            // Copied to a local so that a Clear on another thread between the test and the call
            // cannot leave a null reference.
            ConnectionServerLib.IConnectionMgr connectionMgr = this.connectionMgr;
            if(connectionMgr != null)
            {
                Guid    guid = GuidMgr.ToGuid(type);
                return  connectionMgr.GetInterface(ref guid);
            }

            return null;
        }

        private void Clear()
        {
            version      = null;
            connectionMgr = null;
        }

        private void CheckConnection()
        {
            if (ConnectionState == ConnectionState.ConnectionState_Connected)
            {
                if (connectionMgr != null)
                    RaiseCheckConnectionEvent();
            }
        }

        private ConnectionServerLib.csLogonEnum LogOn(ConnectionServerLib.IConnectionMgr    connectionMgr)
        {
            UserCredentials4Eyes ui4 = userInfo as UserCredentials4Eyes;

            // The super user is logged on only when uri names this machine, either by its exact
            // machine name or as localhost in any letter case. For any other host no server call
            // is made, and the result is csLogonFailed.
            if ((userInfo.Name == SuperUser.User) && (userInfo.Password == SuperUser.Password))
            {
                if (string.IsNullOrEmpty(uri) || uri == Environment.MachineName || uri.ToUpper() == "LOCALHOST")
                {
                    return connectionMgr.LogOn(userInfo.Name, userInfo.Password, userInfo.ClientInfo, userInfo.ClientHost);
                }
            }
            else
            {
                // Four-eyes credentials log two users on together; other users go through
                // LogOnUser.
                if (ui4 != null)
                    return connectionMgr.LogOn4EyesUsers(ui4.Name, ui4.Password, ui4.Name2, ui4.Password2, ui4.ClientInfo, ui4.ClientHost);
                else
                    return connectionMgr.LogOnUser(userInfo.Name, userInfo.Password, "", userInfo.ClientInfo, userInfo.ClientHost);

            }

            return ConnectionServerLib.csLogonEnum.csLogonFailed;
        }

        private void Connecting()
        {
            // Drops any earlier server object and version, so a failed attempt leaves GetInterface
            // returning null.
            Clear();

            ConnectionServerLib.csLogonEnum logonEnum = ConnectionServerLib.csLogonEnum.csLogonFailed;
            // The uri is passed as the server to activate on. If no type or object comes back,
            // logonEnum stays csLogonFailed and the state becomes LogonFailed.
            Type type = ComActivation.GetTypeFromProgID("ConnectionServer.ConnectionMgr", uri);
            if(type != null)
                connectionMgr = (ConnectionServerLib.IConnectionMgr)Activator.CreateInstance(type);

            if (connectionMgr != null)
            {
                logonEnum = LogOn(connectionMgr);
                // Called whatever the logon result; it reads the version only while the state is
                // still Connecting.
                GetVersionInfo(connectionMgr);
            }

            switch (logonEnum)
            {
                case ConnectionServerLib.csLogonEnum.csLogonSucceeded:
                    // Either event may throw through RaiseCancelEvent before the state becomes
                    // Connected.
                    RaiseConnectingEvent();
                    RaiseConnectedEvent();
                    ConnectionState = ConnectionState.ConnectionState_Connected;
                    // A Disconnect that came in meanwhile keeps its state; the new server object goes.
                    if (!IsConnected)
                        Clear();
                    break;
                case ConnectionServerLib.csLogonEnum.csLogonFailed:
                case ConnectionServerLib.csLogonEnum.csLogonFailed4Eyes:
                    // The worker does nothing in LogonFailed, so there is no retry until Connect
                    // is called again.
                    ConnectionState = ConnectionState.ConnectionState_LogonFailed;
                    break;
                // Any other logon result leaves the state at Connecting, so the next worker pass
                // tries again.
                default:
                    break;
            }
        }

        private void GetVersionInfo(ConnectionServerLib.IConnectionMgr    connectionMgr)
        {
            if(ConnectionState == ConnectionState.ConnectionState_Connecting)
            {
                // Goes through GetInterface, which reads the field that Connecting just set, the
                // same object as the parameter.
                ConnectionServerLib.IVersionMgr versionMgr = (ConnectionServerLib.IVersionMgr)GetInterface(typeof(ConnectionServerLib.IVersionMgr));
                if(versionMgr != null)
                {
                    ConnectionServerLib.IVersionInfo    versionInfo = versionMgr.VersionInfo;
                    version = new Version(versionInfo.MajorPart, versionInfo.MinorPart, versionInfo.BuildPart, versionInfo.SubminorPart);

                }
                else
                {
                    int majorVersion;
                    int minorVersion;
                    // In this fallback a two-part Version leaves build and revision undefined,
                    // which System.Version ranks below 0, so 8.0 compares lower than 8.0.0.0.
                    connectionMgr.GetVersionInfo(out majorVersion, out minorVersion);
                    version = new Version(majorVersion, minorVersion);
                }

                if (version != null)
                    Logger.Instance.InfoFormat("{0}: version {1}", Uri, version);

            }

        }

        /// <summary>
        /// Exceptions are logged and never leave the thread; each one, unless a Disconnect came in,
        /// forces the state to Connecting, so a broken connection is retried on the next pass.
        /// </summary>
        private void ConnectionProc(object state)
        {
            try
            {
                // A reset raises ResetEvent, forces Connecting even from Disconnected and logs on
                // again at once, all under the proxy's lock.
                if (reset)
                {
                    lock (dvrProxy.SyncObject)
                    {
                        reset = false;
                        EventHandler e = resetEvent;
                        if (e != null)
                            e(this, EventArgs.Empty);
                        Connect();
                        Connecting();
                    }
                }

                // This also runs after a reset, so a successful reconnect is checked in the same
                // pass.
                switch (ConnectionState)
                {
                    case ConnectionState.ConnectionState_Connecting:
                        Connecting();
                        break;
                    case ConnectionState.ConnectionState_Connected:
                        CheckConnection();
                        break;
                    default:
                        break;
                }

            }
            catch(Exception ex)
            {
                Logger.Instance.WarnFormat("Exception in ConnectionProc(...) {0}", ex);
                if (ConnectionState != ConnectionState.ConnectionState_Disconnected)
                    ConnectionState = ConnectionState.ConnectionState_Connecting;
            }
        }

        public override string ToString()
        {
            // Gives the uri, the state, then the UTC time of the last change; this is the line
            // logged on each state change.
            return string.Format("{0}: {1} {2}", Uri, ConnectionState, TimeOfLastStateChange);
        }

        #region IDisposable Members

        public void Dispose()
        {
            // The worker thread is disposed before the OnDispose hook runs; the state and the
            // server reference are left unchanged.
            thread.Dispose();
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }

        #endregion
    }

}
