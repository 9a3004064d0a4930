/*
 * Adapts the IPosBridgeReceiver callbacks to ATMPOSBridges, forwarding each message and status to
 * the instance given in the constructor.
 */
using System.Net.Sockets;

using Ixdalin.Vms.Server.PosBridge;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace ATMPOSComLib
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PosBridgeReceiver : IPosBridgeReceiver
    {
        private ATMPOSBridges _ATMPOSBridge;

        public PosBridgeReceiver(ATMPOSBridges ATMPOSBridge)
        {
            _ATMPOSBridge = ATMPOSBridge;
        }

        #region PosBridgeReceiver Members

        /// <summary>
        /// The argument order is swapped on forwarding: this callback receives the message first,
        /// while ATMPOSBridges.OnMessageReceived takes the address first.
        /// </summary>
        public void MessageReceivedFromAtmPosBridge(string message, string ipAddress)
        {
            // The real message will be sent to the owner of this lib
            _ATMPOSBridge.OnMessageReceived(ipAddress, message);
        }

        public void StatusOfAtmPosBridge(string ipAddress, int status)
        {
            _ATMPOSBridge.OnStatusReceived(ipAddress, status);
        }

        #endregion
    }
}
