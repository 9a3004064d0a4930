// System of declarations of the interface for
// calling the ATM Pos system function.
namespace ATMPOSComLib
{
    /// <summary>
    /// Callback interface from  server to book 
    /// of interaction with ATM Pos.
    /// </summary>
    public interface IATMPOSBridgeEvent
    {
        /// <summary>
        /// The message received from ATM/POS device.</summary>
        /// <param name="ipAddress">The IP Address of the client, 
        /// that received the message.</param>
        /// <param name="port"> Port number the ATM/POS client was 
        /// listening to.</param>
        /// <param name="message">Message received from client.</param>
        void OnMessageReceived(string ipAddress, int port, string message);

        /// <summary>
        /// Connection status of the ATM/POS system changed.</summary>
        /// <param name="ipAddress">The IP Address of the client.</param>
        /// <param name="status">new status</param>
        void OnConnectStatus(string ipAddress, int status);
    }

    /// <summary>
    /// Interface for calling ATM Pos respectively ATM
    /// Pos bridges server functions.
    /// </summary>
    public interface IATMPOSBridges
    {
        /// <summary>
        /// Function resets the server so that all connections to ATM
        /// Pos systems are destroyed.
        /// </summary>
        void Reset();

        /// <summary>
        /// Start socket server</summary>
        /// <param name="nPortNumber">Port number to listen to.</param>
        /// <returns>
        /// true, if server started successfully. false if server is already 
        /// started or if some error happened while starting up.
        /// </returns>
        bool StartServer(int nPortNumber);

        /// <summary>
        /// Stop server.
        /// </summary>
        void StopServer();

        /// <summary>
        /// Connect to ATM Pos at given IP address and port number. The port 
        /// number is the local port number, the POS device will send from. 
        /// </summary>
        /// <param name="IPAddress">The IP Address to connect to</param>
        /// <param name="PortNumber">The local port to send from</param>
        /// <returns>
        /// true on successful connection of false.
        /// </returns>
        bool Connect(string IPAddress, int PortNumber);

        /// <summary>
        /// Disconnect from ATM Pos at given IP address.
        /// </summary>
        /// <param name="IPAddress">The IP Address to disconnect</param>
        void Disconnect(string IPAddress);

        /// <summary>
        /// Property sink.
        /// </summary>
        /// Callback interface for the .NET callee (either COM-Callee or Delphi-Callee).
        /// Events will be fired over this interface.
        IATMPOSBridgeEvent ATMPOSBridgeSink
        {
            // Read once per event; when null, messages and status changes are dropped.
            get;
            set;
        }
    }
}
