using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ATMPOSComLib;
using Xunit;

namespace Tests
{
    public class ATMPOSBridgesTests
    {
        class Sink : IATMPOSBridgeEvent
        {
            public readonly ManualResetEvent Received = new ManualResetEvent(false);
            public string Ip, Data;
            public int Port;

            public void OnMessageReceived(string ip, int port, string data)
            {
                Ip = ip; Port = port; Data = data;
                Received.Set();
            }

            public void OnConnectStatus(string ip, int status) { }
        }

        [Fact]
        public void FramedMessageReachesTheSink()
        {
            var bridges = new ATMPOSBridges();
            var sink = new Sink();
            bridges.ATMPOSBridgeSink = sink;
            int port = 47001;
            bridges.StartServer(port);
            try
            {
                using (var client = new TcpClient("127.0.0.1", port))
                {
                    byte[] frame = Encoding.ASCII.GetBytes("MS-BRIDGE-MESSAGE&port=3&messageLength=5&data=HELLO");
                    client.GetStream().Write(frame, 0, frame.Length);
                    Assert.True(sink.Received.WaitOne(10000));
                }
                Assert.Equal("127.0.0.1", sink.Ip);
                Assert.Equal(3, sink.Port);
                Assert.Equal("HELLO", sink.Data);
            }
            finally
            {
                bridges.StopServer();
            }
        }
    }
}
