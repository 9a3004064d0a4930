using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Linq;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using log4net;
using ISubDevice = Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice;
using SubDeviceType = Ixdalin.VideoSDKs.DVR.DVRProxy.Core.SubDeviceType;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// One instance per client session, with concurrent calls allowed; shared state in this class
    /// is guarded by SyncRoot, except for the reset flag.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.PerSession,
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DVRService : NotificationProvider, IDVR
    {
        /// <summary>
        /// The sub-devices this session's user may see, keyed by sub-device id. The table is
        /// rebuilt on every Initialize, so it always reflects the permissions of the last
        /// authenticated user.
        /// </summary>
        private readonly Dictionary<Guid, Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts.ISubDevice> subDevices = new Dictionary<Guid, Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts.ISubDevice>();
        /// <summary>
        /// Only the streams named in the last SubscribeLiveStreams call; GetEvents polls these for
        /// live data.
        /// </summary>
        private readonly List<ILiveStream> liveStreams = new List<ILiveStream>();

        /// <summary>
        /// Set by the recorder's reset event, which can fire on any thread. GetEvents reads and
        /// clears it outside the lock.
        /// </summary>
        private bool reset;

        /// <summary>
        /// Ctor
        /// </summary>
        public DVRService() : base(typeof(DVRService).Name) { }

        public DVRService(string instanceName) : base(instanceName) { }
        
        /// <summary>
        /// Factory hook so that a derived service can return an extended DVRInfo. InitializeDvrInfo
        /// in the derived class casts it back to that type.
        /// </summary>
        protected virtual DVRInfo CreateDvrInfo()
        {
            return new DVRInfo();
        }

        /// <summary>
        /// Fills in the version and time zone, then builds one service object per proxy sub-device
        /// the user may access. Devices the user lacks rights to are left out of both the lookup
        /// table and the returned info.
        /// </summary>
        protected virtual void InitializeDvrInfo(DVRInfo dvrInfo)
        {
            dvrInfo.Version = DVR.Instance.Version;
            dvrInfo.TimeZoneInfo = SystemInfoService.GetTimeZone();

            SubDeviceService subDevice;
            UserPermissions permission;
            foreach (var info in DVR.Instance.DVRProxy.SubDevices)
            {
                subDevice = null;

                // Video inputs need live or playback rights, and relays need relay rights. Audio
                // inputs, alarm inputs and all other types are always exposed.
                switch (info.DeviceType)
                {
                    case SubDeviceType.SubDeviceType_VideoInput:
                        permission = UserPermission.GetVideoInputPermissions(info);

                        // Either right is enough; live streaming rights are checked again when a
                        // stream is subscribed.
                        if ((permission & UserPermissions.LiveStreams) > 0 || (permission & UserPermissions.ImagePlayback) > 0)
                        {
                            subDevice = new LiveVideoStreamService(NotifyEvent, info, permission);
                        }
                        break;
                    case SubDeviceType.SubDeviceType_AudioInput:
                        subDevice = new LiveAudioStreamService(NotifyEvent, info);
                        break;
                    case SubDeviceType.SubDeviceType_Relay:
                        if (UserPermission.RelayAllowed(info.Id))
                        {
                            subDevice = new SubDeviceService(NotifyEvent, info);
                        }
                        break;
                    case SubDeviceType.SubDeviceType_AlarmInput:
                        subDevice = CreateAlarmInputService(info);
                        break;
                    default:
                        subDevice = new SubDeviceService(NotifyEvent, info);
                        break;
                }

                if (subDevice != null)
                {
                    // Indexing instead of Add means a duplicate id replaces the earlier entry
                    // rather than throwing. The returned info would still list it twice.
                    subDevices[subDevice.SubDeviceInfo.Id] = subDevice;
                    dvrInfo.SubDevices.Add(subDevice.SubDeviceInfo);
                }
            }
        }

        protected virtual SubDeviceService CreateAlarmInputService(ISubDevice subDevice)
        {
            return new SubDeviceService(NotifyEvent, subDevice);
        }

        #region IDVR implementation
        /// <summary>
        /// Calling this again on the same session discards all earlier sub-devices and
        /// subscriptions and re-authenticates, possibly as another user.
        /// </summary>
        public DVRInfo Initialize(UserCredentials userCredentials)
        {
            logger.Debug("Initialize");

            lock (SyncRoot)
            {
                // Clearing first disposes the previous sub-device services, so re-initialisation
                // does not leave them running.
                Clear();

                Authenticate(userCredentials);

                DVRInfo dvrInfo = CreateDvrInfo();
                InitializeDvrInfo(dvrInfo);

                // Pushes the current notification settings into the newly created sub-devices;
                // before this they hold none.
                OnNotificationSettingsChanged();

                // Each call adds another handler. Repeated Initialize calls on one session
                // therefore subscribe OnReset more than once, while OnDispose removes only one.
                DVR.Instance.ResetEvent += OnReset;

                initialized = true;
                return dvrInfo;
            }
        }

        /// <summary>
        /// Replaces the whole subscription set. Every exposed stream not named in the requests is
        /// unsubscribed, and an empty array unsubscribes all of them.
        /// </summary>
        public void SubscribeLiveStreams(LiveStreamRequest[] requests)
        {
            logger.Debug("Subscribe live streams for the following sub-devices:");

            lock (SyncRoot)
            {
                CheckInitialized();

                // The list is emptied before validation. If a request faults partway through, the
                // session is left with a partial or empty list, while some streams may already
                // have Subscribe set.
                liveStreams.Clear();

                var subDeviceIds = new Dictionary<Guid, bool>();
                foreach (LiveStreamRequest request in requests)
                {
                    if (!subDevices.ContainsKey(request.SubDeviceId))
                    {
                        throw new FaultException<InvalidSubDeviceIdException>(new InvalidSubDeviceIdException());
                    }

                    // On duplicate ids the last request's KeyFramesOnly value wins.
                    subDeviceIds[request.SubDeviceId] = request.KeyFramesOnly;
                }

                foreach (SubDeviceService subDevice in subDevices.Values)
                {
                    if (subDeviceIds.ContainsKey(subDevice.SubDeviceInfo.Id))
                    {
                        // Only video inputs need the live streaming right here; audio inputs need
                        // no extra check.
                        if (subDevice.SubDeviceInfo.DeviceType == Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.SubDeviceType.VideoInput)
                        {
                            if (!UserPermission.LiveStreamingAllowed(subDevice.SubDeviceInfo.Id))
                            {
                                throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                            }
                        }

                        // Sub-devices that do not implement ILiveStream, such as relays, are
                        // rejected.
                        ILiveStream liveStream = subDevice as ILiveStream;
                        if (liveStream == null)
                        {
                            throw new FaultException<InvalidSubDeviceIdException>(new InvalidSubDeviceIdException());
                        }

                        liveStream.KeyFramesOnly = subDeviceIds[subDevice.SubDeviceInfo.Id];
                        liveStream.Subscribe = true;
                        liveStreams.Add(liveStream);
                        if (logger.Instance.IsDebugEnabled)
                        {
                            logger.Debug("\t" + subDevice.SubDeviceInfo.Name);
                        }
                    }
                    else
                    {
                        ILiveStream liveStream = subDevice as ILiveStream;
                        if (liveStream != null)
                        {
                            liveStream.Subscribe = false;
                        }
                    }
                }
            }
        }

        public DatabaseInfo GetDatabaseInfo()
        {
            logger.Debug("GetDatabaseInfo()");

            lock (SyncRoot)
            {
                CheckInitialized();

                var proxy = DVR.Instance.DVRProxy;
                DatabaseInfo databaseInfo = proxy.ArchiveMgr.GetDatabaseInfo();

                var playbackInfo = new List<PlaybackInfo>(); 
                foreach (var info in databaseInfo.PlaybackInfo)
                {
                    if(UserPermission.Permission.ArchiveAllowed(proxy.GuidMgr.GetPelvaBexId(info.Id)))
                    {
                        playbackInfo.Add(info);
                    }
                }
                databaseInfo.PlaybackInfo = playbackInfo;

                return databaseInfo;
            }
        }

        /// <summary>
        /// Poll entry point. Returns null when nothing happened, and never returns partly filled
        /// lists.
        /// </summary>
        public DVREvents GetEvents()
        {
            logger.Debug("GetEvents()");

            // Called before any other check, so every poll goes through it, including the reset
            // path.
            CheckTotalTime();
            DVREvents dvrEvents = null;
            // After a recorder reset the only thing returned is ConfigurationChanged. The client
            // is expected to call Initialize again, and pending sub-device events are not read on
            // this poll.
            if (reset)
            {
                reset = false;
                dvrEvents = new DVREvents();
                dvrEvents.ConfigurationChanged = true;
                return dvrEvents;
            }

            lock (SyncRoot)
            {
                CheckInitialized();

                foreach (SubDeviceService subDevice in subDevices.Values)
                {
                    // Returns null when the sub-device has nothing new, which keeps the result
                    // null on quiet polls.
                    var subDeviceEvents = subDevice.TakeEvents();

                    if (subDeviceEvents != null)
                    {
                        if(dvrEvents == null)
                        {
                            dvrEvents = new DVREvents();
                        }
                        if (dvrEvents.SubDeviceEvents == null)
                        {
                            dvrEvents.SubDeviceEvents = new List<SubDeviceEvents>();
                        }
                        dvrEvents.SubDeviceEvents.Add(subDeviceEvents);
                    }
                }

                foreach (ILiveStream liveStream in liveStreams)
                {
                    var liveStreamEvent = liveStream.GetLiveStream();

                    if (liveStreamEvent != null)
                    {
                        if (dvrEvents == null)
                        {
                            dvrEvents = new DVREvents();
                        }
                        if (dvrEvents.LiveStreamEvents == null)
                        {
                            dvrEvents.LiveStreamEvents = new List<LiveStreamEvent>();
                        }
                        dvrEvents.LiveStreamEvents.Add(liveStreamEvent);
                    }
                }

                if (logger.Instance.IsDebugEnabled)
                {
                    if (dvrEvents == null)
                    {
                        logger.Debug("GetEvents(): no events");
                    }
                    else
                    {
                        logger.Debug(string.Format("GetEvents(): subDevice events = {0} live streams = {1}", dvrEvents.SubDeviceEvents != null ? dvrEvents.SubDeviceEvents.Count : 0, dvrEvents.LiveStreamEvents != null ? dvrEvents.LiveStreamEvents.Count : 0));
                    }
                }

                return dvrEvents;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Called on setting changes and from Initialize; runs under SyncRoot because polls may run
        /// concurrently.
        /// </summary>
        protected override void OnNotificationSettingsChanged()
        {
            lock (SyncRoot)
            {
                foreach (SubDeviceService subDevice in subDevices.Values)
                {
                    subDevice.SetSettings(Settings);
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Runs on the recorder's thread. It only sets a flag and wakes the waiting client; the
        /// actual rebuild is left to the client's next Initialize.
        /// </summary>
        private void OnReset(object sender, EventArgs e)
        {
            reset = true;
            SetNotifyEvent();
        }

        /// <summary>
        /// The caller must hold SyncRoot, or be disposing. This leaves the session uninitialised,
        /// so later calls fail until Initialize succeeds.
        /// </summary>
        private void Clear()
        {
            liveStreams.Clear();

            IDisposable disposable;
            foreach (Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts.ISubDevice subDevice in subDevices.Values)
            {
                disposable = subDevice as IDisposable;
                if(disposable != null)
                {
                    disposable.Dispose();
                }
            }
            subDevices.Clear();

            initialized = false;
        }

        /// <summary>
        /// Unsubscribes from the recorder so that the shared singleton does not keep this session
        /// alive.
        /// </summary>
        protected override void OnDispose()
        {
            Clear();

            DVR.Instance.ResetEvent -= OnReset;

            base.OnDispose();
        }
        #endregion
    }

    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.PerSession,
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DVRService2 : DVRService, IDVR2
    {
        public DVRService2() : base(typeof(DVRService2).Name) { }

        #region Overrides
        /// <summary>
        /// Must stay in step with InitializeDvrInfo below, which casts the object to DVRInfo2.
        /// </summary>
        protected override DVRInfo CreateDvrInfo()
        {
            return new DVRInfo2();
        }

        /// <summary>
        /// Adds to the base info a map from each exposed sub-device's Guid to its long id from
        /// GuidMgr.
        /// </summary>
        protected override void InitializeDvrInfo(DVRInfo dvrInfo)
        {
            base.InitializeDvrInfo(dvrInfo);

            var dvrInfo2 = (DVRInfo2)dvrInfo;
            foreach (SubDeviceInfo info2 in dvrInfo.SubDevices)
            {
                dvrInfo2.GuidToLongIdDictionary[info2.Id] = DVR.Instance.DVRProxy.GuidMgr.GetPelvaBexId(info2.Id);
            }
        }

        protected override SubDeviceService CreateAlarmInputService(ISubDevice subDevice)
        {
            return new AlarmInput2Service(NotifyEvent, subDevice);
        }

        #endregion
    }

    /// <summary>
    /// Singleton will be created at execution start from static constructor
    /// </summary>
    public sealed class DVRuPNPRegistrar
    {
        /// <summary>
        /// Created eagerly at type initialisation; Init must run before Start or Stop, since device
        /// stays null until then.
        /// </summary>
        private static readonly DVRuPNPRegistrar instance = new DVRuPNPRegistrar();

        private Intel.UPNP.UPnPDevice device;
        private ILog logger;

        /// <summary>
        /// Ctor
        /// </summary>
        private DVRuPNPRegistrar()
        {
            logger = LogManager.GetLogger(GetType());
        }

        public static DVRuPNPRegistrar Instance
        {
            get
            {
                return instance;
            }
        }

        public void Start()
        {
            device.StartDevice();

            logger.Info("UPnP Registrar started");
        }

        public void Stop()
        {
            device.StopDevice();

            logger.Info("UPnP Registrar stopped");
        }

        /// <summary>
        /// Versions above 8.7, for example 8.8 or 9.0, announce as the recording station; 8.7 and
        /// below announce as PelvaBex. Calling it twice replaces the device without stopping the old
        /// one.
        /// </summary>
        public void Init(Version deviceVersion)
        {
            if (deviceVersion.Major > 8 || (deviceVersion.Major == 8 && deviceVersion.Minor > 7))
            {
                logger.Info("device: Ixdalin Recording Station");

                // Same root-device parameters in both branches; only the descriptive fields
                // differ.
                device = Intel.UPNP.UPnPDevice.CreateRootDevice(1800, 1, "\\");
                device.FriendlyName = "Ixdalin Recording Station";
                device.Manufacturer = "IXDALIN Security Systems";
                device.ManufacturerURL = "http://www.recorder-maker.example";
                device.ModelName = "BRS";
                device.ModelDescription = "IP Recorder";
                device.ModelNumber = "";
                device.HasPresentation = false;
                device.DeviceURN = "urn:recorder-maker.example:device:BRS:1";
            }
            else
            {
                logger.Info("device: PelvaBex");

                device = Intel.UPNP.UPnPDevice.CreateRootDevice(1800, 1, "\\");
                device.FriendlyName = "PelvaBex";
                device.Manufacturer = "IXDALIN Security Systems";
                device.ManufacturerURL = "http://www.recorder-maker.example";
                device.ModelName = "PelvaBex 8";
                device.ModelDescription = "Digital Video Recorder";
                device.ModelNumber = "";
                device.HasPresentation = false;
                device.DeviceURN = "urn:recorder-maker.example:device:PELVABEX:1";
            }
        }
    }
}
