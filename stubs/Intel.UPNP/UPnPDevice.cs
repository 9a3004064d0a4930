// Stand-in for the Intel UPnP stack's device class (Intel.UPNP.UPnPDevice), with only the members
// DVRuPNPRegistrar calls. It keeps the device description and whether it is started, and logs
// start and stop; it announces nothing on the network.
using log4net;

namespace Intel.UPNP
{
    public class UPnPDevice
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(UPnPDevice));

        private readonly int expiration;
        private readonly double version;
        private readonly string remoteURLPath;
        private bool started;

        public string FriendlyName { get; set; }
        public string Manufacturer { get; set; }
        public string ManufacturerURL { get; set; }
        public string ModelName { get; set; }
        public string ModelDescription { get; set; }
        public string ModelNumber { get; set; }
        public bool HasPresentation { get; set; }
        public string DeviceURN { get; set; }

        private UPnPDevice(int expiration, double version, string remoteURLPath)
        {
            this.expiration = expiration;
            this.version = version;
            this.remoteURLPath = remoteURLPath;
        }

        public static UPnPDevice CreateRootDevice(int DeviceExpiration, double version, string RemoteURLPath)
        {
            return new UPnPDevice(DeviceExpiration, version, RemoteURLPath);
        }

        public void StartDevice()
        {
            started = true;
            logger.InfoFormat("UPnP device started: {0} ({1}) {2}, version {3}, expiration {4} s, path {5}",
                FriendlyName, ModelName, DeviceURN, version, expiration, remoteURLPath);
        }

        public void StopDevice()
        {
            logger.InfoFormat("UPnP device stopped: {0} (was started: {1})", FriendlyName, started);
            started = false;
        }
    }
}
