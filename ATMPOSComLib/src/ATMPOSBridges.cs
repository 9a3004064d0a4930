/*
 * Exposes a COM-callable bridge that listens for ATM/POS bridges, connects to them, and reports
 * their messages and connection status to a single registered sink. The constructor creates one
 * PosBridgeReceiver, which is handed to the listener and to every client, so all inbound traffic
 * comes back through OnMessageReceived and OnStatusReceived. Messages are queued in BridgeDataMgr
 * and delivered to the sink from its worker thread by OnMessage. Status changes go to the sink
 * directly on the calling thread. Client objects live in _aryClients, and every access locks that
 * list; a status is forwarded only for an IP address still in it.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Diagnostics;

using Ixdalin.Vms.Server.PosBridge;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace ATMPOSComLib
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients reach this class only through IATMPOSBridges, not
    /// through a generated class interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ATMPOSBridges : IATMPOSBridges
    {
        private const int TIMER_RE_CONNECT = 10000;

        private PosBridgeReceiver _receiver = null;
        private PosBridgeListener _listener = null;
        private IATMPOSBridgeEvent _ATMPOSBridgeSink;
        private ILog _logger;
        private BridgeDataMgr _bridgeDataMgr;
        /// <summary>
        /// Holds PosBridgeClient entries identified by address and port; Connect reuses an entry
        /// with the same pair, and Reset empties the list.
        /// </summary>
        private ArrayList _aryClients = new ArrayList();

        public ATMPOSBridges()
        {
            // initialize logging
            try
            {
                Assembly assemblyExe = Assembly.GetExecutingAssembly();
                string path = assemblyExe.Location;
                // The configuration file is read from beside this assembly and watched for
                // changes; any failure is swallowed, so construction continues with whatever
                // log4net setup exists.
                string logXmlPath = Path.GetDirectoryName(path) + "\\AtmPosLogConfig.xml";
                XmlConfigurator.ConfigureAndWatch(new FileInfo(logXmlPath));
            }
            catch(Exception)
            {
            }
            _logger = LogManager.GetLogger(GetType());
            _logger.InfoFormat("*** Pos bridge library started {0} *** ", DateTime.Now.ToString("G"));
            // start listening thread
            _bridgeDataMgr = new BridgeDataMgr(this);
            // The receiver keeps a back-reference to this object and is shared by the listener and
            // by every client created later.
            _receiver = new PosBridgeReceiver(this);
        }
        public IATMPOSBridgeEvent ATMPOSBridgeSink
        {
            get
            {
                return _ATMPOSBridgeSink;
            }
            set
            {
                _ATMPOSBridgeSink = value;
            }
        }
        public void Reset()
        {
            _logger.Debug("Reset() called...");
            // DisconnectAll only disconnects, so the list is cleared afterwards; from then on,
            // OnStatusReceived drops statuses from those addresses.
            DisconnectAll();
            lock (_aryClients)
            {
                _aryClients.Clear();
            }
        }
        public bool StartServer(int nPortNumber)
        {
            _logger.DebugFormat("StartServer() - start listener at port {0}", nPortNumber);
            // Stopping first lets a repeated call replace the running listener, for example on a
            // new port, instead of leaving the old one open.
            StopServer();
            _listener = new PosBridgeListener(_receiver);
            return _listener.StartListening(nPortNumber);
        }
        public void StopServer()
        {
            _logger.Debug("StopServer() - stop listener.");
            if ( null != _listener)
            {
                _listener.StopListening();
                _listener = null;
            }
        }

        public bool Connect(string IPAddress, int PortNumber)
        {
            // An entry with the same address and port that reports IsConnected returns true
            // without reconnecting.
            if ( IsClientConnected(IPAddress, PortNumber))
            {
                // already connected
                return true;
            }
            // This returns the existing entry for the pair even if it is disconnected, so the
            // Contains check below finds it and the list keeps one entry per pair.
            PosBridgeClient client = CreateBridgeClient(IPAddress, PortNumber);
            lock (_aryClients)
            {
                if (!_aryClients.Contains(client))
                {
                    _aryClients.Add(client);
                }
            }
            // The entry stays in the list even if connecting fails, so a later Connect with the
            // same pair retries on the same client.
            return client.ConnectToBridge(IPAddress, PortNumber);
        }
        public void Disconnect(string IPAddress)
        {
            lock (_aryClients)
            {
                foreach (PosBridgeClient item in _aryClients)
                {
                    // Matches on address only: if one address has entries for several ports, only
                    // the first is disconnected and removed.
                    if (IPAddress.Equals(item.BridgeIpAddress))
                    {
                        _logger.DebugFormat("Disconnect() - disconnect from {0}", IPAddress);
                        item.DisconnectFromBridge();
                        _aryClients.Remove(item);
                        // The break is required, because after Remove inside foreach the next
                        // enumeration step would throw InvalidOperationException.
                        break;
                    }
                }
            }
        }

        private void DisconnectAll()
        {
            lock(_aryClients)
            {
                foreach(PosBridgeClient item in _aryClients)
                {
                    item.DisconnectFromBridge();
                }
            }
        }
        /// <summary>
        /// Unlike CreateBridgeClient, a match here also requires the client to report that it is
        /// connected.
        /// </summary>
        private bool IsClientConnected(string IPAddress, int PortNumber)
        {
            lock (_aryClients)
            {
                foreach (PosBridgeClient item in _aryClients)
                {
                    if (IPAddress.Equals(item.BridgeIpAddress) &&
                        PortNumber == item.PortNumber &&
                        item.IsConnected())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        private PosBridgeClient CreateBridgeClient(string IPAddress, int PortNumber)
        {
            lock (_aryClients)
            {
                foreach (PosBridgeClient item in _aryClients)
                {
                    if (IPAddress.Equals(item.BridgeIpAddress) &&
                        PortNumber == item.PortNumber )
                    {
                        return item;
                    }
                }
            }
            return new PosBridgeClient(_receiver);
        }
        private void FireStatus(string IpAddress, int newStatus)
        {
            // Copying the sink to a local keeps a concurrent set of ATMPOSBridgeSink to null from
            // slipping in between the null check and the call.
            IATMPOSBridgeEvent sink = ATMPOSBridgeSink;
            if (null != sink)
            {
                sink.OnConnectStatus(IpAddress, newStatus);
            }
        }

        #region ATM POS interface
        // callback from PosBridgeReceiver
        [System.Runtime.InteropServices.ComVisible(false)]
        public void OnMessageReceived(string ipAddress, string message)
        {
            // This only queues, so the sink's OnMessageReceived runs later on the BridgeDataThread
            // worker via OnMessage; items beyond the queue limit are dropped there.
            PosBridgeMessage item = new PosBridgeMessage(ipAddress, message);
            _bridgeDataMgr.Add(item);
        }

        // this is the real callback to user of this lib
        [System.Runtime.InteropServices.ComVisible(false)]
        public void OnMessage(object obj)
        {
            IATMPOSBridgeEvent sink = ATMPOSBridgeSink;
            if (null != obj && null != sink)
            {
                // Only BridgeDataMgr calls this, with the queued PosBridgeMessage objects; port
                // and message text are parsed out of the raw message when these properties are
                // read.
                PosBridgeMessage data = (PosBridgeMessage)obj;
                sink.OnMessageReceived(data.IpAddress, data.Port, data.Message);
            }
        }

        // callback from PosBridgeReceiver
        [System.Runtime.InteropServices.ComVisible(false)]
        public void OnStatusReceived(string ipAddress, int status)
        {
            _logger.DebugFormat("OnStatusReceived() - received status from {0}, status {1}", ipAddress, status);
            // Checks the address only, not the port; addresses never connected, or already removed
            // by Disconnect or Reset, are ignored.
            if ( ! IsClientAvailable(ipAddress) )
            {
                // should not happen! Where is the ipAddress connected for ?
                return;
            }
            FireStatus(ipAddress, status);
        }

        private bool IsClientAvailable(string ipAddress)
        {
            lock (_aryClients)
            {
                foreach (PosBridgeClient item in _aryClients)
                {
                    if (ipAddress.Equals(item.BridgeIpAddress))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

    }
}
