using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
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
            public readonly BlockingCollection<int> Status = new BlockingCollection<int>();
            public readonly BlockingCollection<string> Messages = new BlockingCollection<string>();
            public string Ip, Data, ThreadName;
            public int Port;

            public void OnMessageReceived(string ip, int port, string data)
            {
                Ip = ip; Port = port; Data = data; ThreadName = Thread.CurrentThread.Name;
                Messages.Add(port + " " + data);
                Received.Set();
            }

            public void OnConnectStatus(string ip, int status) { Status.Add(status); }

            public int NextStatus(int ms) { int s; return Status.TryTake(out s, ms) ? s : -1; }
        }

        // Fake bridge on loopback: each command arrives on its own connection and is answered returnCode=1.
        class FakeBridge
        {
            public readonly BlockingCollection<string> Commands = new BlockingCollection<string>();
            readonly TcpListener listener;

            public FakeBridge(int port)
            {
                listener = new TcpListener(IPAddress.Loopback, port);
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                            using (TcpClient c = listener.AcceptTcpClient())
                            {
                                byte[] buf = new byte[1024];
                                int n = c.GetStream().Read(buf, 0, buf.Length);
                                Commands.Add(Encoding.ASCII.GetString(buf, 0, n));
                                c.GetStream().Write(Encoding.ASCII.GetBytes("returnCode=1"), 0, 12);
                            }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            public List<string> Take(int count, int ms)
            {
                var list = new List<string>();
                string s;
                while (list.Count < count && Commands.TryTake(out s, ms)) list.Add(s);
                return list;
            }

            public void Stop() { listener.Stop(); }
        }

        static ATMPOSBridges Create(Sink sink)
        {
            return new ATMPOSBridges { ATMPOSBridgeSink = sink };
        }

        static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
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

        [Fact]
        public void SecondStartServerReplacesListenerAndSplitFrameIsAnsweredAndDelivered()
        {
            var sink = new Sink();
            var bridges = Create(sink);
            Assert.True(bridges.StartServer(47002));
            Assert.True(bridges.StartServer(47003));
            try
            {
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 47002));
                using (var client = new TcpClient("127.0.0.1", 47003) { NoDelay = true })
                {
                    foreach (string part in new[] { "MS-BRIDGE-MESSAGE&port=7&messa", "geLength=11&data=HEL", "LO WORLD" })
                    {
                        Write(client.GetStream(), part);
                        Thread.Sleep(200);
                    }
                    byte[] answer = new byte[64];
                    Assert.True(client.Client.Poll(10000000, SelectMode.SelectRead));
                    Assert.Equal("returnCode=1", Encoding.ASCII.GetString(answer, 0, client.GetStream().Read(answer, 0, 64)));
                    Assert.True(sink.Received.WaitOne(10000));
                }
                Assert.Equal(7, sink.Port);
                Assert.Equal("HELLO WORLD", sink.Data);
                Assert.Equal("BridgeDataThread", sink.ThreadName);
            }
            finally
            {
                bridges.StopServer();
            }
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 47003));
        }

        [Fact]
        public void FramesSharingOneWriteAreAllDeliveredAndAnIncompleteOneWaits()
        {
            var sink = new Sink();
            var bridges = Create(sink);
            Assert.True(bridges.StartServer(47004));
            try
            {
                using (var client = new TcpClient("127.0.0.1", 47004))
                {
                    Write(client.GetStream(), "MS-BRIDGE-MESSAGE&port=1&messageLength=3&data=ONEMS-BRIDGE-MESSAGE&port=2&messageLength=3&data=TWO");
                    string message;
                    Assert.True(sink.Messages.TryTake(out message, 10000));
                    Assert.Equal("1 ONE", message);
                    Assert.True(sink.Messages.TryTake(out message, 10000));
                    Assert.Equal("2 TWO", message);
                    byte[] answer = new byte[24];
                    string answers = "";
                    client.ReceiveTimeout = 10000;
                    for (int i = 0; i < 10 && answers.Length < 24; i++)
                        answers += Encoding.ASCII.GetString(answer, 0, client.GetStream().Read(answer, 0, 24 - answers.Length));
                    Assert.Equal("returnCode=1returnCode=1", answers);

                    Write(client.GetStream(), "MS-BRIDGE-MESSAGE&port=3&messageLength=9&data=HELLO");
                    Assert.False(client.Client.Poll(1000000, SelectMode.SelectRead));
                    Assert.False(sink.Messages.TryTake(out message, 500));
                }
            }
            finally
            {
                bridges.StopServer();
            }
        }

        [Fact]
        public void FrameFromAClientThatClosesAtOnceReachesTheSink()
        {
            var sink = new Sink();
            var bridges = Create(sink);
            Assert.True(bridges.StartServer(47007));
            try
            {
                using (var client = new TcpClient("127.0.0.1", 47007))
                {
                    Write(client.GetStream(), "MS-BRIDGE-MESSAGE&port=6&messageLength=5&data=GONE0");
                }
                string message;
                Assert.True(sink.Messages.TryTake(out message, 10000));
                Assert.Equal("6 GONE0", message);
            }
            finally
            {
                bridges.StopServer();
            }
        }

        [Fact]
        public void ClientInitializesBridgesKeepsThemAliveReportsStatusAndIsDropped()
        {
            var sink = new Sink();
            var bridges = Create(sink);
            var bridgeA = new FakeBridge(47005);
            var bridgeB = new FakeBridge(47006);
            try
            {
                Assert.True(bridges.Connect("127.0.0.1", 47005));
                Assert.True(bridges.Connect("127.0.0.1", 47006));
                Assert.Equal(1, sink.NextStatus(15000));
                Assert.Equal(1, sink.NextStatus(15000));
                Assert.Equal(new[] { "ms-bridge-connect&id=00&name=PelvaBex", "mr-port-map", "ms-terminal-map&terminalMap=65535", "mr-bridge-id" },
                    bridgeA.Take(4, 15000));
                // Disconnect drops the first client for the address (bridge A); bridge B stops answering.
                bridges.Disconnect("127.0.0.1");
                bridgeB.Stop();
                Assert.Equal(0, sink.NextStatus(45000));
                Assert.Empty(bridgeA.Take(1, 0));
                bridges.Reset();
                bridgeB = new FakeBridge(47006);
                Assert.Empty(bridgeB.Take(1, 6000));
            }
            finally
            {
                bridges.Reset();
                bridgeA.Stop();
                bridgeB.Stop();
            }
        }
    }
}
