using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Ixdalin.DVR.DVRService;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Xunit;

namespace Tests
{
    /// <summary>
    /// DVR session jobs of IDVR, IDVR2 and ISubDevice through WCF, against the recorder stand-in.
    /// </summary>
    [Collection("Host")]
    public class SessionTests
    {
        private static readonly UserCredentials Service = new UserCredentials("PelvaBexService", "service");

        private static void Close(object channel)
        {
            ((IClientChannel)channel).Close();
        }

        private static Guid Id(DVRInfo info, string name)
        {
            return info.SubDevices.Single(d => d.Name == name).Id;
        }

        private static NotificationSettings Wait(int ms)
        {
            return new NotificationSettings { WaitTime = ms, MaxBufferSize = 10 };
        }

        [Fact]
        public void InitializeGivesVersionTimeZoneAndTheUsersSubDevices()
        {
            IDVR dvr = HostFixture.Open<IDVR>(8731, "DVRService");
            DVRInfo info = dvr.Initialize(Service);
            Assert.Equal("8.8.0.50", info.Version.ToString());
            Assert.Equal(System.TimeZoneInfo.Local.StandardName, info.TimeZoneInfo.StandardName);
            Assert.Equal(6, info.SubDevices.Count);
            string[] guard = dvr.Initialize(new UserCredentials("guard", "guard")).SubDevices.Select(d => d.Name).ToArray();
            Assert.Equal(new[] { "Door contact", "Entrance", "Entrance microphone", "POS terminal 1" }, guard.OrderBy(n => n, StringComparer.Ordinal));
            Assert.Throws<FaultException<WrongUserCredentialsException>>(() => dvr.Initialize(new UserCredentials("guard", "wrong")));
            Close(dvr);

            IDVR2 dvr2 = HostFixture.Open<IDVR2>(8732, "DVRService2");
            var info2 = Assert.IsType<DVRInfo2>(dvr2.Initialize(new UserCredentials("operator", "op")));
            Assert.Equal(6, info2.SubDevices.Count);
            Assert.Equal(1, info2.GuidToLongIdDictionary[Id(info2, "Entrance")]);
            Assert.Equal(31, info2.GuidToLongIdDictionary[Id(info2, "Door opener")]);
            Close(dvr2);
        }

        [Fact]
        public void SubscribedLiveStreamsDeliverPicturesAndSamples()
        {
            IDVR dvr = HostFixture.Open<IDVR>(8731, "DVRService");
            DVRInfo info = dvr.Initialize(Service);
            dvr.SetSettings(Wait(2000));
            Guid camera = Id(info, "Entrance"), audio = Id(info, "Entrance microphone");
            dvr.SubscribeLiveStreams(new[] { new LiveStreamRequest { SubDeviceId = camera }, new LiveStreamRequest { SubDeviceId = audio } });
            Recorder.Device.DeliverLivePicture(1);
            Recorder.Device.DeliverLiveSample(11);
            var items = Enumerable.Range(0, 5).Select(i => dvr.GetEvents()).Where(e => e != null && e.LiveStreamEvents != null)
                .SelectMany(e => e.LiveStreamEvents).Take(2).ToList();
            Assert.IsType<ImageItem>(items.Single(e => e.SubDeviceId == camera).MediaItems.Single());
            Assert.IsType<AudioItem>(items.Single(e => e.SubDeviceId == audio).MediaItems.Single());

            Assert.Throws<FaultException<InvalidSubDeviceIdException>>(() => dvr.SubscribeLiveStreams(new[] { new LiveStreamRequest { SubDeviceId = Guid.NewGuid() } }));
            dvr.SubscribeLiveStreams(new LiveStreamRequest[0]);
            Recorder.Device.DeliverLivePicture(1);
            dvr.SetSettings(Wait(300));
            Assert.Null(dvr.GetEvents());

            // viewer may play camera 2 back but not watch it live
            Guid dome = Id(dvr.Initialize(new UserCredentials("viewer", "view")), "Cash desk dome");
            Assert.Throws<FaultException<AccessDeniedException>>(() => dvr.SubscribeLiveStreams(new[] { new LiveStreamRequest { SubDeviceId = dome } }));
            Close(dvr);
        }

        [Fact]
        public void DeviceChangesAndResetArriveAsEvents()
        {
            IDVR dvr = HostFixture.Open<IDVR>(8731, "DVRService");
            Assert.Throws<FaultException<AccessDeniedException>>(() => dvr.GetEvents());
            Assert.Throws<FaultException<AccessDeniedException>>(() => dvr.GetDatabaseInfo());
            Assert.Throws<FaultException<AccessDeniedException>>(() => dvr.SubscribeLiveStreams(new LiveStreamRequest[0]));
            DVRInfo info = dvr.Initialize(Service);
            dvr.SetSettings(Wait(2000));
            Recorder.Device.SetAlarmInput(21, true);
            var input = (AlarmInputInfo)dvr.GetEvents().SubDeviceEvents.Single().Events.Last();
            Assert.Equal(Id(info, "Door contact"), input.Id);
            Assert.Equal(AlarmInputStatus.On, input.Status);
            Recorder.Device.SetRelay(31, true);
            var relay = (RelayInfo)dvr.GetEvents().SubDeviceEvents.Single().Events.Last();
            Assert.Equal(RelayStatus.On, relay.Status);
            Recorder.Device.SetAlarmInput(21, false);
            Recorder.Device.SetRelay(31, false);

            Recorder.Device.Reset();
            DVREvents events = dvr.GetEvents();
            Assert.True(events.ConfigurationChanged);
            Assert.Null(events.SubDeviceEvents);
            Close(dvr);
            WaitForReconnect();
        }

        private static void WaitForReconnect()
        {
            for (int i = 0; i < 100 && (DVR.Instance.DVRProxy.SubDeviceMgr.SubDevices.Length < 6 || !DVR.Instance.DVRProxy.Connection.IsConnected); i++)
            {
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void DatabaseInfoListsTheUsersArchivesAndTheDrives()
        {
            IDVR dvr = HostFixture.Open<IDVR>(8731, "DVRService");
            DVRInfo info = dvr.Initialize(Service);
            DatabaseInfo db = dvr.GetDatabaseInfo();
            Assert.Equal(new[] { "Cash desk archive", "Entrance archive" }, db.PlaybackInfo.Select(p => p.Name).OrderBy(n => n).ToArray());
            Assert.Equal(Id(info, "Entrance"), db.PlaybackInfo.Single(p => p.Name == "Entrance archive").Id);
            Assert.Equal(2, db.DriveInfo.Count);
            dvr.Initialize(new UserCredentials("guard", "guard"));
            db = dvr.GetDatabaseInfo();
            Assert.Empty(db.PlaybackInfo);
            Assert.Equal(2, db.DriveInfo.Count);
            Close(dvr);
        }

        [Fact]
        public void WaitTimeMakesAnEmptyGetEventsWaitForTheNextEvent()
        {
            IDVR dvr = HostFixture.Open<IDVR>(8731, "DVRService");
            dvr.Initialize(Service);
            dvr.SetSettings(new NotificationSettings { WaitTime = 0, MaxBufferSize = 5 });
            Assert.Equal(5, dvr.GetSettings().MaxBufferSize);
            var watch = Stopwatch.StartNew();
            Assert.Null(dvr.GetEvents());
            Assert.True(watch.ElapsedMilliseconds < 1000);

            dvr.SetSettings(Wait(10000));
            var toggle = new Thread(() => { Thread.Sleep(500); Recorder.Device.SetAlarmInput(21, true); });
            watch.Restart();
            toggle.Start();
            Assert.NotNull(dvr.GetEvents().SubDeviceEvents);
            Assert.InRange(watch.ElapsedMilliseconds, 400, 9000);
            toggle.Join();
            Recorder.Device.SetAlarmInput(21, false);
            Close(dvr);
        }

        [Fact]
        public void SubDeviceServicesReportAnAlarmInputAndItsMetadata()
        {
            IDVR dvr = HostFixture.Open<IDVR>(8731, "DVRService");
            DVRInfo info = dvr.Initialize(Service);
            Close(dvr);

            ISubDevice door = HostFixture.Open<ISubDevice>(8733, "SubDeviceService");
            Assert.Equal("Door contact", door.Initialize(Service, Id(info, "Door contact")).Name);
            // Three changes into a buffer of two: the oldest goes and the overflow is flagged.
            door.SetSettings(new NotificationSettings { WaitTime = 2000, MaxBufferSize = 2 });
            Recorder.Device.SetAlarmInput(21, true);
            Recorder.Device.SetAlarmInput(21, false);
            Recorder.Device.SetAlarmInput(21, true);
            SubDeviceEvents events = door.GetEvents();
            Assert.Equal(2, events.Events.Count);
            Assert.True(events.BufferOverflow);
            Assert.Equal(AlarmInputStatus.On, ((AlarmInputInfo)events.Events.Last()).Status);
            Recorder.Device.SetAlarmInput(21, false);
            Close(door);

            // A camera's id fails; ending that session (WCF disposes it, where a throw ends the host)
            // leaves the host serving.
            using (var wrong = new AlarmInput2Service())
            {
                Assert.Throws<InvalidCastException>(() => wrong.Initialize(Service, Id(info, "Entrance")));
            }

            ISubDevice pos = HostFixture.Open<ISubDevice>(8734, "AlarmInput2Service");
            Assert.IsType<AlarmInputInfo2>(pos.Initialize(Service, Id(info, "POS terminal 1")));
            pos.SetSettings(Wait(2000));
            Recorder.Device.SetAlarmInput(22, true);
            var metadata = Assert.IsType<PosMetadata>(((AlarmInputInfo2)pos.GetEvents().Events.Last()).Metadata);
            Recorder.Device.SetAlarmInput(22, false);
            Assert.Equal(4711UL, metadata.ExtAlarmId);
            Assert.Equal(new[] { "Milk 1.99", "Total 1.99" }, metadata.Fields.ToArray());
            Close(pos);
        }
    }
}
