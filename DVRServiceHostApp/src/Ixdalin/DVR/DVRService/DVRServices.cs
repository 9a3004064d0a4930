using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using log4net;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    ///     Hosts the WCF services, one ServiceHost per service class; the endpoints come from the
    ///     host's App.config. Start and Stop run on the connection thread, the configuration
    ///     service is started once at startup and stopped at shutdown.
    /// </summary>
    public static class DVRServices
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(DVRServices));

        /// <summary>
        ///     The services that are opened while the DVR is connected.
        /// </summary>
        private static readonly Type[] serviceTypes =
        {
            typeof(DVRService), typeof(DVRService2), typeof(SubDeviceService), typeof(AlarmInput2Service),
            typeof(PlaybackInfoService), typeof(AudioPlaybackService), typeof(AppDataPlaybackService),
            typeof(MotionQueryService), typeof(AppDataQueryService), typeof(AuthentifyRangeService),
            typeof(DeleteRangeService)
        };

        private static readonly List<ServiceHost> hosts = new List<ServiceHost>();
        private static ServiceHost configurationHost;

        /// <summary>
        ///     Opens the DVR services. A host is listed before it opens, so Stop also closes the
        ///     ones opened before a failure.
        /// </summary>
        public static void Start()
        {
            lock (hosts)
            {
                foreach (Type serviceType in serviceTypes)
                {
                    var host = new ServiceHost(serviceType);
                    hosts.Add(host);
                    Open(host);
                }
            }
        }

        /// <summary>
        ///     Closes the DVR services; does nothing if none is open.
        /// </summary>
        public static void Stop()
        {
            lock (hosts)
            {
                hosts.ForEach(Close);
                hosts.Clear();
            }
        }

        public static void StartConfigurationService()
        {
            lock (hosts)
            {
                configurationHost = new ServiceHost(typeof(ConfigurationService));
                Open(configurationHost);
            }
        }

        public static void StopConfigurationService()
        {
            lock (hosts)
            {
                if (configurationHost != null)
                {
                    Close(configurationHost);
                }
                configurationHost = null;
            }
        }

        private static void Open(ServiceHost host)
        {
            host.Open();
            logger.InfoFormat("{0} started: {1}", host.Description.Name,
                string.Join(", ", host.Description.Endpoints.Select(e => e.Address.ToString())));
        }

        /// <summary>
        ///     A faulted host cannot be closed, so it is aborted instead.
        /// </summary>
        private static void Close(ServiceHost host)
        {
            try
            {
                host.Close();
                logger.InfoFormat("{0} stopped", host.Description.Name);
            }
            catch (Exception ex)
            {
                logger.Warn(string.Format("{0} aborted", host.Description.Name), ex);
                host.Abort();
            }
        }
    }
}
