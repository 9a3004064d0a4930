/*
 * Accepts TCP connections from POS bridges on one port, reads each connection asynchronously and
 * splits the incoming ASCII text into framed messages. Each SocketClient owns its socket and a
 * text buffer. OnReceivedData appends newly received bytes, then takes complete messages one by
 * one through GetData. It answers each with returnCode=1 and passes it, with the sender's IP
 * address, to IPosBridgeReceiver. Accepting and receiving keep themselves going: each accept
 * callback re-arms BeginAccept and each receive callback re-arms BeginReceive. This lasts until
 * the listener is closed or the client disconnects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using log4net;

namespace Ixdalin.Vms.Server.PosBridge
{
    public class PosBridgeListener
    {
        /// <summary>
        /// Per-connection state: the socket, an 8192-byte receive buffer, and received text that
        /// has not yet formed a complete message.
        /// </summary>
        internal class SocketClient
        {
            private Socket m_sock;                 // Connection to client
            private EndPoint m_RemoteEndPoint;     // Client's address, read when it connects
            private ILog logger;
            private byte[] m_byBuff = new byte[8192]; // Receive data buffer
            private StringBuilder m_Data = new StringBuilder();
            private PosBridgeParser m_Parser = new PosBridgeParser();
            /// <summary>
            /// Guards m_Data, which receive callbacks append to and GetData trims.
            /// </summary>
            private object m_LockData = new object();
            // Constructor
            public SocketClient(Socket sock)
            {
                m_sock = sock;
                m_RemoteEndPoint = sock.RemoteEndPoint;
                this.logger = LogManager.GetLogger(this.GetType());
            }

            public Socket Sock
            {
                get { return m_sock; }
            }

            public EndPoint RemoteEndPoint
            {
                get { return m_RemoteEndPoint; }
            }

            // method to set the receive callback
            public void SetupReceiveCallback(PosBridgeListener app)
            {
                try
                {
                    // set the "this" object as the async state to get it in OnReceivedData()
                    AsyncCallback receive = new AsyncCallback(app.OnReceivedData);
                    // Arms exactly one receive, so OnReceivedData must call this again to keep
                    // reading. If arming fails, the socket is closed and this client is dropped.
                    m_sock.BeginReceive(
                        this.m_byBuff, 0, this.m_byBuff.Length,
                        SocketFlags.None, receive, this);
                }
                catch (Exception e)
                {
                    this.logger.ErrorFormat("Receive callback setup failed! {0}", e.Message);
                    m_sock.Close();
                }
            }

            // method to call in OnReceivedData() to receive
            public int GetReceivedData(IAsyncResult ar)
            {
                // An EndReceive failure is logged and reported as 0 bytes, which OnReceivedData
                // treats like a normal disconnect and closes the client.
                int nBytesRec = 0;
                try
                {
                    nBytesRec = this.m_sock.EndReceive(ar);
                }
                catch (Exception e)
                {
                    this.logger.ErrorFormat("GetreceivedData - EndReceive failed! {0}", e.Message);
                }
                if (nBytesRec > 0)
                {
                    lock (this.m_LockData)
                    {
                        this.m_Data.Append(Encoding.ASCII.GetString(this.m_byBuff, 0, nBytesRec));
                    }
                }
                return nBytesRec;
            }

            /// <summary>
            /// Returns the first complete framed message in the buffer, header included, and
            /// removes it. It returns empty when the buffer is empty, has no messageLength field,
            /// or holds fewer data characters than announced. Example: the buffer
            /// "MS-BRIDGE-MESSAGE&amp;port=3&amp;messageLength=5&amp;data=HELLOxyz" has the data
            /// part "HELLOxyz" (8 characters) and length 5. It returns everything up to and
            /// including "HELLO" and leaves "xyz".
            /// </summary>
            internal string GetData()
            {
                string receivedMessage;
                lock (this.m_LockData)
                {
                    receivedMessage = this.m_Data.ToString();
                }

                if (receivedMessage == string.Empty)
                {
                    return string.Empty;
                }

                string message = this.m_Parser.GetMessageWithoutHeader(receivedMessage);
                // Int32.Parse throws on a non-numeric length. OnReceivedData catches and logs
                // this, and the text stays in the buffer.
                int messageLength = this.m_Parser.GetMessageLength(receivedMessage);

                
                if (messageLength != -1)
                {
                    if (messageLength <= message.Length)
                    {
                        // only the first message is taken; what follows it stays for the next one
                        receivedMessage = receivedMessage.Substring(0, receivedMessage.Length - message.Length + messageLength);
                        lock (this.m_LockData)
                        {
                            this.m_Data.Remove(0, receivedMessage.Length);
                        }
                        return receivedMessage;
                    }
                }
                return string.Empty;
            }

            internal void ClearData()
            {
                lock (this.m_LockData)
                {
                    m_Data.Remove(0, m_Data.Length);
                }
            }

            /// <summary>
            /// Closing also empties the buffer, so any partial message is dropped.
            /// </summary>
            internal void Close()
            {
                Sock.Close();
                // clear all data of this socket client
                ClearData();
            }
        }
        
        private const string SEND_RETURNCODE0 = "returnCode=0";
        private const string SEND_RETURNCODE1 = "returnCode=1";

        public PosBridgeListener(IPosBridgeReceiver receiver)
        {
            this.receiver = receiver;
            this.logger = LogManager.GetLogger(this.GetType());
        }

        /// <summary>
        /// Created once with the object. After StopListening closes it, StartListening cannot bind
        /// it again and returns false.
        /// </summary>
        private Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        
        /// <summary>
        /// Set before the listener is closed, so the accept callback that completes on close
        /// returns without calling EndAccept or re-arming.
        /// </summary>
        private bool disconnecting = false;

        private IPosBridgeReceiver receiver;
        private ILog logger;

        /// <summary>
        /// Returns true once the socket is bound, listening and has a pending accept. Bind
        /// failures, such as a port already in use, are logged and give false.
        /// </summary>
        public bool StartListening(int listeningPort)
        {
            bool success = false;
            try
            {
                // listen to any ip-address because tcp-ip allows to receive message from one port at any ip-address
                listener.Bind(new IPEndPoint(IPAddress.Any, listeningPort));

                listener.Listen(int.MaxValue);

                // setup the receive callback
                listener.BeginAccept(new AsyncCallback(OnConnectRequest), listener);

                success = true;

                // for status request only
                IPEndPoint ep = (IPEndPoint)listener.LocalEndPoint;
                logger.InfoFormat("Listening on : [{0}] {1}:{2}", Dns.GetHostName(), ep.Address, ep.Port);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("StartListening - exception occurred! {0}", e.Message);
            }

            return success;
        }

        /// <summary>
        /// Any exception from closing is ignored. Client sockets already accepted stay open, since
        /// no list of them is kept.
        /// </summary>
        public void StopListening()
        {
            try
            {
                this.disconnecting = true;
                listener.Close();
            }
            catch (Exception)
            {
            }
        }

        // the callback method called by the socket after session is created
        private void OnConnectRequest(IAsyncResult ar)
        {
            // Returning here ends the accept loop for good.
            if (disconnecting)
            {
                return;
            }
            try
            {
                Socket listener = (Socket)ar.AsyncState;
                try
                {
                    NewConnection(listener.EndAccept(ar));
                }
                catch (SocketException e)
                {
                    logger.ErrorFormat("OnConnectRequest - socket exception! {0}, {1}", e.ErrorCode, e.Message);
                }
                catch (Exception e)
                {
                    logger.ErrorFormat("OnConnectRequest - exception after calling EndAccept()! {0}", e.Message);
                }

                // Re-armed even after a failed EndAccept, so one bad connection does not stop
                // accepting. If the listener is closed, this throws and the outer catch logs it.
                listener.BeginAccept(new AsyncCallback(OnConnectRequest), listener);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("OnConnectRequest - exception occurred! {0}", e.Message);
            }
        }

        // method to process new connection
        private void NewConnection(Socket sockClient)
        {
            // No reference is kept here; the client lives on through its pending receive, which
            // carries it as async state.
            SocketClient client = new SocketClient(sockClient);

            logger.DebugFormat("Client {0} joined", client.RemoteEndPoint);
            client.SetupReceiveCallback(this);
        }

        // the method invoked by the delegate when we have new data
        private void OnReceivedData(IAsyncResult ar)
        {
            // get the connection.......
            SocketClient client = (SocketClient)ar.AsyncState;

            try
            {
                int receivedBytes = client.GetReceivedData(ar);
                // Zero bytes means the peer closed the connection or EndReceive failed. The client
                // is then closed and not re-armed.
                if (receivedBytes < 1)
                {
                    logger.DebugFormat("Client {0}, disconnected", client.RemoteEndPoint);
                    client.Close();
                    return;
                }

                string message;
                // One receive can hold several messages, so complete messages are taken until
                // GetData returns empty. An incomplete tail waits for the next receive.
                while ((message = client.GetData()) != string.Empty)
                {
                    // The message meets the necessary requirements:
                    // Send returnCode as answer if necessary
                    byte[] byDataCode1 = Encoding.ASCII.GetBytes(SEND_RETURNCODE1);
                    // The acknowledgement goes back once per complete message, before the receiver
                    // is called.
                    client.Sock.Send(byDataCode1, byDataCode1.Length, SocketFlags.None);
                    EndPoint clientPoint = client.RemoteEndPoint;
                    logger.DebugFormat("OnreceivedData() - {0}: {1}", clientPoint, message);

                    // inform the receiver
                    receiver.MessageReceivedFromAtmPosBridge(message, ((IPEndPoint)clientPoint).Address.ToString());            
                }
            }
            catch (Exception e)
            {
                // An error while handling data is only logged; the receive is still re-armed
                // below, so reading on this connection goes on.
                logger.ErrorFormat("OnreceivedData - exception occurred! {0}", e.Message);
            }

            // setup the receive callback
            client.SetupReceiveCallback(this);
        }
    }
}
