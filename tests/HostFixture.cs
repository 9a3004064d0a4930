using System;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Ixdalin.DVR.DVRService;
using Xunit;

// The recorder stand-in is one shared device, so tests that use it run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the host program in the test process the way its Main does (RunService set, then
    /// DvrService started against the recorder stand-in) and stops it when the tests end.
    /// </summary>
    public class HostFixture : IDisposable
    {
        private readonly object service;

        public HostFixture()
        {
            Recorder.Device.Load();
            AppDomain.CurrentDomain.SetData("RunService", true);
            service = Activator.CreateInstance(typeof(DVR).Assembly.GetType("DVRServiceHostApp.DvrService"), true);
            service.GetType().GetMethod("Start").Invoke(service, null);
            // DeleteRangeService is the last of the services opened once the DVR has connected.
            for (int i = 0; i < 200 && !Listening(8741); i++)
            {
                Thread.Sleep(100);
            }
        }

        private static bool Listening(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port)) return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// A client channel to one of the host's services (App.config's addresses).
        /// </summary>
        public static T Open<T>(int port, string name)
        {
            return ChannelFactory<T>.CreateChannel(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress(string.Format("net.tcp://127.0.0.1:{0}/{1}", port, name)));
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("RunService", false);
            for (int i = 0; i < 200 && (string)AppDomain.CurrentDomain.GetData("ServiceState") != "Stopped"; i++)
            {
                Thread.Sleep(100);
            }
        }
    }

    [CollectionDefinition("Host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }
}
