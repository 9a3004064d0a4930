/*
 * Keeps a link with a POS bridge alive by polling it on a timer, and reports changes in its
 * connection status to an IPosBridgeReceiver. Each message goes over a fresh, short-lived TCP
 * connection in ConnectAndSendMessage, which expects a reply starting with returnCode=1. After
 * ConnectToBridge starts the 5000 ms timer, each tick does one of two things. While the status is
 * not Connected, it runs the three-step initialization (bridge connect, port map, terminal map) on
 * a new thread. Once the status is Connected, it queues a keep-alive instead. Failures are counted
 * in TrySendKeepAlive, and the socketInUse flag makes these worker threads wait for each other
 * rather than talk to the bridge at the same time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using log4net;

using System.Collections;

namespace Ixdalin.Vms.Server.PosBridge
{
    public class PosBridgeClient
    {
        /// <summary>
        /// The numeric values are what the receiver gets through the (int) cast in
        /// SendNewConnectionStatus, so renumbering changes what it sees.
        /// </summary>
        private enum BridgeStatus
        {
            Disconnected=0,
            Connected=1,
            Unknown=2,
        }
        
        /// <summary>
        /// InitializeBridge sends these three messages in this order: bridge connect, port map
        /// request, terminal map.
        /// </summary>
        private const string MS_BRIDGE_CONNECT = "ms-bridge-connect&id=00&name=PelvaBex";
        private const string MR_PORT_MAP = "mr-port-map";
        private const string MS_TERMINAL_MAP = "ms-terminal-map&terminalMap=65535";
        /// <summary>
        /// Receive timeout in ms for each reply. It is also the base for the 100 ms and 200 ms
        /// waits used while the socket is busy.
        /// </summary>
        private const int SOCKET_TIMEOUT = 1000;
        /// <summary>
        /// Timer period in ms, giving one keep-alive or re-initialization attempt every 5 seconds.
        /// </summary>
        private const int TIMER_KEEP_ALIVE = 5000;
        /// <summary>
        /// Number of failed attempts in a row, keep-alives and initializations alike, before the
        /// status becomes Disconnected.
        /// </summary>
        private const int MAX_TRY_SEND_KEEP_ALIVE = 5;
        public const string RECEIVE_MAXNRPORTS = "&maxNrPorts=";
        public const string RECEIVE_PORTMAP = "&portMap=";
        public const string RECEIVE_PORT = "&port=";
        public const string RECEIVE_TERMINALNAME = "&terminalName=";
        /// <summary>
        /// Keep-alive request sent on each timer tick while the status is Connected.
        /// </summary>
        private const string SEND_MR_BRIDGE_ID = "mr-bridge-id";
        public const string RECEIVE_ID = "&id=";

        public const string RECEIVE_UPDATE1 = "&update=1";
        public const string RECEIVE_UPDATE0 = "&update=0";
        public const string RECEIVE_RETURNCODE1 = "returnCode=1";
        public const string RECEIVE_RETURNCODE0 = "returnCode=0";

        /// <summary>
        /// Set by whichever worker thread is talking to the bridge. While it is true, other workers
        /// sleep and retry, and timer ticks do nothing.
        /// </summary>
        private bool socketInUse = false;
        private string ipAddress = null;
        private int port = 0;
        private System.Timers.Timer timerKeepAlive;
        private IPosBridgeReceiver posBridgeReceiver;
        /// <summary>
        /// Receive timeout in ms. ConnectAndSendMessage rejects values outside 1 to int.MaxValue -
        /// 1.
        /// </summary>
        private int timeout = SOCKET_TIMEOUT;

        private ILog logger;

        private object lockConnectionStatus = new object();
        /// <summary>
        /// Starts as Unknown, so the first tick after ConnectToBridge runs initialization rather
        /// than a keep-alive.
        /// </summary>
        private BridgeStatus connectionStatus = BridgeStatus.Unknown;


        // try to send keep alive
        private int TrySendKeepAlive;

        /// <summary>
        /// Messages waiting for a sender thread. Each SendMessageInNewThread call adds one message
        /// and starts one thread, which dequeues at most one.
        /// </summary>
        private Queue messages = new Queue();

        private PosBridgeParser messageParser = new PosBridgeParser();

        
        /// <summary>
        /// The timer is created stopped, so nothing is sent until ConnectToBridge is called.
        /// </summary>
        public PosBridgeClient(IPosBridgeReceiver posBridgeReceiver)
        {
            this.posBridgeReceiver = posBridgeReceiver;
            this.logger = LogManager.GetLogger(this.GetType());
            CreateTimer();
        }

        public string BridgeIpAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        public int PortNumber
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// Opens a new TCP connection, sends the message as ASCII, reads one reply with a single
        /// Receive and closes the socket. Any failure is logged and rethrown, so callers see
        /// exceptions rather than a null result; this includes a reply that does not start with
        /// returnCode=1. Success resets the failure counter.
        /// </summary>
        private string ConnectAndSendMessage(string message)
        {
            
            if (BridgeIpAddress == null)
            {
                throw new ApplicationException("The ip-address was null!");
            }
            if (timeout <= 0)
            {
                throw new ApplicationException("The timeout was below 0!");
            }
            if (timeout >= int.MaxValue)
            {
                throw new ApplicationException("The timeout was to big!");
            }
            if (message == null)
            {
                throw new ApplicationException("The message was null");
            }

            // Only one Receive is done, so a reply longer than 1024 bytes is cut at that size.
            byte[] buffer = new byte[1024];
            byte[] buffermessage = Encoding.ASCII.GetBytes(message);

            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(BridgeIpAddress), PortNumber);

                socket.SetSocketOption(
                    SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeout);

                // Linger enabled with 0 seconds makes Close drop the connection at once instead of
                // waiting for unsent data.
                socket.SetSocketOption(
                    SocketOptionLevel.Socket, SocketOptionName.Linger, new LingerOption(true, 0)); //no wait


                socket.Connect(remoteEP);
                logger.DebugFormat("ConnectAndSendMessage: Connect passed IP: {0}, Port {1}",
                    IPAddress.Parse(BridgeIpAddress), PortNumber);

                string receivedMessage = null;
                try
                {
                    socket.Send(buffermessage);
                    logger.DebugFormat("ConnectAndSendMessage: Send passed IP: {0}, Port {1}, message: {2}",
                        IPAddress.Parse(BridgeIpAddress), PortNumber, message);

                    int receivedBytes = socket.Receive(buffer);
                    receivedMessage = Encoding.ASCII.GetString(buffer, 0, receivedBytes);
                    logger.DebugFormat("ConnectAndSendMessage: Receive of {0} Bytes passed IP: {1}, Port {2}, message: {3}",
                        receivedBytes, IPAddress.Parse(BridgeIpAddress), PortNumber, receivedMessage);

                    // Only the prefix is checked: "returnCode=1&id=00" passes, "returnCode=0"
                    // fails.
                    if (!messageParser.ReturnCodeEquals1(receivedMessage))
                    {
                        string errorMessage = string.Format("Bridge {0} at port {1} answers with an error! {2}",
                            BridgeIpAddress, PortNumber, receivedMessage);
                        throw new ApplicationException(errorMessage);
                    }
                }
                catch (Exception e)
                {
                    // The socket is shut down and closed here. The exception then goes to the
                    // outer catch, which closes the socket again and logs the error.
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    throw e;
                }
               

                socket.Shutdown(SocketShutdown.Both);
                logger.DebugFormat("ConnectAndSendMessage: Shutdown passed IP: {0}, Port {1}",
                    IPAddress.Parse(BridgeIpAddress), PortNumber);

                socket.Close();
                logger.DebugFormat("ConnectAndSendMessage: Close passed IP: {0}, Port {1}",
                    IPAddress.Parse(BridgeIpAddress), PortNumber);

                // A full round trip counts as proof of life, so the count of failures in a row
                // starts over.
                TrySendKeepAlive = 0;
                return receivedMessage;

                
            }
            catch (Exception e)
            {
                socket.Close();
                logger.ErrorFormat("ConnectAndSendMessage failed IP: {0}, Port {1}, error: '{2}'",
                    IPAddress.Parse(BridgeIpAddress), PortNumber, e.Message);
                throw e;
            }
            
        }

        /// <summary>
        /// Stores the target and restarts the timer, which restarts the 5000 ms period. It returns
        /// true without contacting the bridge; the first attempt happens on the next tick.
        /// </summary>
        public bool ConnectToBridge(string ipAddress, int keepAlivePort)
        {
            logger.DebugFormat("ConnectToBridge - connect to bridge IP: {0}, Port: {1}", ipAddress, keepAlivePort);

            this.timerKeepAlive.Stop();

            BridgeIpAddress = ipAddress;
            PortNumber = keepAlivePort;
            TrySendKeepAlive = 0;
            
            this.timerKeepAlive.Start();

            return true;
        }

        /// <summary>
        /// Unknown and Disconnected both count as not connected, which makes the timer run
        /// initialization.
        /// </summary>
        public bool IsConnected()
        {
            lock (lockConnectionStatus)
            {
                if (connectionStatus == BridgeStatus.Connected)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Stops polling and drops any queued messages. It sets the status to Unknown directly, so
        /// the receiver is not notified. A later ConnectToBridge starts again with initialization.
        /// </summary>
        public void DisconnectFromBridge()
        {

            this.timerKeepAlive.Stop();

            lock (lockConnectionStatus)
            {
                connectionStatus = BridgeStatus.Unknown;
            }

            lock (this.messages)
            {
                this.messages = new Queue();
            }
        }

        private void SendKeepAliveMessage()
        {
            logger.DebugFormat("SendKeepAliveMessage - send keep alive: bridge '{0}' port {1}", BridgeIpAddress, PortNumber);

            SendMessageInNewThread(SEND_MR_BRIDGE_ID);
        }

        /// <summary>
        /// Each call starts its own background thread, and each thread takes whatever is at the
        /// head of the queue. Messages therefore go out in the order they were queued.
        /// </summary>
        private void SendMessageInNewThread(string message)
        {
            lock (this.messages)
            {
                this.messages.Enqueue(message);
            }

            ThreadStart startSendParallel = new ThreadStart(SendConfigMessageToBridgeThread);
            Thread thread = new Thread(startSendParallel);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// While another worker holds the socket, it waits in 100 ms steps by calling itself, then
        /// sends one queued message if there is one. On failure, HandleConnectionProblem counts the
        /// failure and aborts this thread.
        /// </summary>
        private void SendConfigMessageToBridgeThread()
        {
            if (socketInUse)
            {
                Thread.Sleep(PosBridgeClient.SOCKET_TIMEOUT / 10);

                SendConfigMessageToBridgeThread();
                return;
            }

            try
            {
                this.socketInUse = true;

                //Connect And Send Message
                lock (this.messages)
                {
                    if (this.messages.Count > 0)
                        ConnectAndSendMessage((string)this.messages.Dequeue());
                }
 
                this.socketInUse = false;
            }
            catch (Exception e)
            {
                logger.Error("SendConfigMessageToBridgeThread - exception!", e);
                HandleConnectionProblem();
           }
        }

        /// <summary>
        /// Unlike the threads from SendMessageInNewThread, this thread is not marked as background.
        /// </summary>
        private void InitializeBridgeInNewThread()
        {
            ThreadStart startInitializeBridge = new ThreadStart(InitializeBridge);

            Thread thread = new Thread(startInitializeBridge);

            thread.Start();
        }

        /// <summary>
        /// Sends the three setup messages in order, each over its own connection. After the sends,
        /// it sets the status to Connected, which notifies the receiver on a change, and resets the
        /// failure count. A failure in any step goes through HandleConnectionProblem, which counts
        /// it and aborts the thread.
        /// </summary>
        private void InitializeBridge()
        {
            logger.DebugFormat("InitializeBridge - initialize bridge '{0}' port {1}...", BridgeIpAddress, PortNumber);

            // While a keep-alive sender holds the socket, this waits 200 ms per retry.
            if (socketInUse)
            {
                Thread.Sleep(PosBridgeClient.SOCKET_TIMEOUT / 5);
                InitializeBridge();
                return;
            }

            string resultMessage = "";
            try
            {
                this.socketInUse = true;
                resultMessage = ConnectAndSendMessage(MS_BRIDGE_CONNECT);
                if (resultMessage == null)
                {
                    HandleConnectionProblem();
                    return;
                }
                resultMessage = ConnectAndSendMessage(MR_PORT_MAP);
                if (resultMessage == null)
                {
                    HandleConnectionProblem();
                    return;
                }
                resultMessage = ConnectAndSendMessage(MS_TERMINAL_MAP);
                if (resultMessage == null)
                {
                    HandleConnectionProblem();
                    return;
                }
            }
            catch (ArgumentNullException e)
            {
                logger.Error("InitializeBridge failed", e);
                HandleConnectionProblem();
            }
            catch (SocketException e)
            {
                logger.Error("InitializeBridge SocketException", e);
                HandleConnectionProblem();
            }
            catch (Exception e)
            {
                logger.Error("InitializeBridge error", e);
                HandleConnectionProblem();
            }
              
            this.socketInUse = false;
            SendNewConnectionStatus(BridgeStatus.Connected);
            TrySendKeepAlive = 0;

            logger.DebugFormat("InitializeBridge - initialize bridge '{0}' port {1} finished.", BridgeIpAddress, PortNumber);
            try
            {
                Thread.CurrentThread.Abort();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Swaps the status under the lock and calls the receiver outside it, and only when the
        /// value changed. Repeated Connected results from re-initialization therefore notify only
        /// once.
        /// </summary>
        private void SendNewConnectionStatus(BridgeStatus newStatus)
        {
            BridgeStatus oldStatus;
            lock (lockConnectionStatus)
            {
                oldStatus = connectionStatus;
                connectionStatus = newStatus;
            }

            if (oldStatus != newStatus)
            {
                posBridgeReceiver.StatusOfAtmPosBridge(BridgeIpAddress, (int)newStatus);
            }

        }

        /// <summary>
        /// Clears socketInUse so waiting workers can go on, and counts one failure. When the count
        /// goes from 4 to 5, it reports Disconnected and resets the count to 0. It then aborts the
        /// calling thread; it is only called from the worker threads this class starts.
        /// </summary>
        private void HandleConnectionProblem()
        {
            this.socketInUse = false;

            // try to send keep alive 5 times and then if not possible change connection status
            TrySendKeepAlive++;
            if (TrySendKeepAlive >= PosBridgeClient.MAX_TRY_SEND_KEEP_ALIVE)
            {
                SendNewConnectionStatus(BridgeStatus.Disconnected);

                TrySendKeepAlive = 0;
            }

            Thread.CurrentThread.Abort();
        }

        /// <summary>
        /// While the timer is started, Elapsed runs on a thread-pool thread every 5000 ms.
        /// </summary>
        private void CreateTimer()
        {
            this.timerKeepAlive = new System.Timers.Timer();
            this.timerKeepAlive.Enabled = false;
            this.timerKeepAlive.Interval = PosBridgeClient.TIMER_KEEP_ALIVE;

            this.timerKeepAlive.Elapsed += new ElapsedEventHandler(timer_Elapsed);
        }

        /// <summary>
        /// Ticks do nothing while a send or initialization holds the socket. Otherwise a tick
        /// queues a keep-alive when Connected, or starts a full initialization on a new thread.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.socketInUse)
            {
                return;
            }
            
            if (IsConnected())
            { 
                SendKeepAliveMessage();
            }
            else
            { 
                InitializeBridgeInNewThread();
            }
        }
    }
}
