namespace Ixdalin.Vms.Server.PosBridge
{
    /// <summary>
    /// Callback target for ATM POS bridge events; each bridge is identified by its IP address.
    /// </summary>
    public interface IPosBridgeReceiver
    {
        // sends received messages to the other things
        void MessageReceivedFromAtmPosBridge(string message, string ipAddress);
        // sends changed connection status to the other things
        void StatusOfAtmPosBridge(string ipAddress, int status);
    }
}
