using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The archive jobs through their WCF services, on the recordings in the stand-in's Recorder.xml.
    /// </summary>
    [Collection("Host")]
    public class ArchiveTests
    {
        private static readonly UserCredentials Service = new UserCredentials("PelvaBexService", "service");

        private static DateTime At(string time)
        {
            return DateTime.Parse("2024-03-01T" + time + "Z", null, System.Globalization.DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>
        /// The camera's id; with seen, one live picture of camera 1 first reaches a client, which
        /// makes its detector-cell dimensions known.
        /// </summary>
        private static Guid Camera(string name, bool seen = false)
        {
            IDVR dvr = HostFixture.Open<IDVR>(8731, "DVRService");
            Guid camera = dvr.Initialize(Service).SubDevices.First(d => d.Name == name).Id;
            if (seen)
            {
                dvr.SetSettings(new NotificationSettings { WaitTime = 2000, MaxBufferSize = 10 });
                dvr.SubscribeLiveStreams(new[] { new LiveStreamRequest { SubDeviceId = camera } });
                Recorder.Device.DeliverLivePicture(1);
                for (int i = 0; i < 5 && (dvr.GetEvents() ?? new DVREvents()).LiveStreamEvents == null; i++)
                {
                }
                dvr.SubscribeLiveStreams(new LiveStreamRequest[0]);
            }
            return camera;
        }

        [Fact]
        public void PlaybackInfoGivesTimelineEventsSizesAndCells()
        {
            IPlaybackInfo info = HostFixture.Open<IPlaybackInfo>(8735, "PlaybackInfoService");
            info.Initialize(Service, Camera("Entrance", true));
            TimelineItem[] items = info.GetTimeLineInfo(At("10:00:00"), Granularity.Second, 3);
            Assert.Equal(TimelineItem.Video | TimelineItem.Audio | TimelineItem.AppData | TimelineItem.MotionRecording | TimelineItem.ContinuousRecording, items[0]);
            Assert.True(items[1].HasFlag(TimelineItem.Protected));
            Assert.Equal(TimelineItem.None, items[2]);
            DateTime found;
            Assert.True(info.GetNextEvent(EventType.Motion, At("10:00:00"), out found));
            Assert.Equal(At("10:00:00.4"), found);
            Assert.True(info.GetPreviousEvent(EventType.Motion, At("10:00:01.4"), out found));
            Assert.Equal(At("10:00:01"), found);
            PlaybackInfo playback = info.GetPlaybackInfo();
            Assert.Equal(11, playback.ItemCount);
            Assert.Equal(24, playback.UsedSizeAudio);
            int x, y;
            info.GetResolutionOfDetectorCells(out x, out y);
            Assert.Equal(new[] { 4, 3 }, new[] { x, y });
        }

        [Fact]
        public void AudioPlaybackMovesThroughTheSamples()
        {
            IAudioPlayback audio = HostFixture.Open<IAudioPlayback>(8736, "AudioPlaybackService");
            audio.Initialize(Service, Camera("Entrance"));
            audio.SetSettings(new PlaybackSettings { ItemCount = 1 });
            Assert.Equal(1, audio.GetSettings().ItemCount);
            Assert.Equal(new byte[] { 0xD5, 0xD4, 0xD7, 0xD6, 0xD1, 0xD0, 0xD3, 0xD2 }, audio.MoveFirst().Single().Data);
            Assert.Equal(At("10:00:00.5"), audio.MoveNext().Single().TimeStamp);
            Assert.Equal(At("10:00:01"), audio.MoveNext().Single().TimeStamp);
            Assert.Null(audio.MoveNext());
            Assert.Equal(At("10:00:00.5"), audio.MoveTo(At("10:00:00.5")).Single().TimeStamp);
            Assert.Equal(At("10:00:00"), audio.MovePrevious().Single().TimeStamp);
            Assert.Equal(At("10:00:01"), audio.MoveLast().Single().TimeStamp);
            DateTime first, last;
            Assert.True(audio.GetFirstTimeStamp(out first));
            Assert.True(audio.GetLastTimeStamp(out last));
            Assert.Equal(new[] { At("10:00:00"), At("10:00:01") }, new[] { first, last });
        }

        [Fact]
        public void AppDataPlaybackMovesThroughTheRecords()
        {
            IAppDataPlayback data = HostFixture.Open<IAppDataPlayback>(8737, "AppDataPlaybackService");
            data.Initialize(Service, Camera("Entrance"));
            data.SetSettings(new PlaybackSettings { ItemCount = 1 });
            AppDataRecord record = data.MoveFirst().Single();
            Assert.Equal("POS 22", record.Name + " " + record.DeviceId);
            Assert.Equal(At("10:00:00"), record.StartTimeOfAlarm);
            Assert.Equal(At("10:00:01.4"), record.EndTimeOfAlarm);
            Assert.Equal("Article=Milk Amount=1.99 Cashier=7", string.Join(" ", record.AppDataFields.Select(f => f.Name + "=" + f.Value)));
            Assert.Equal("Bread", data.MoveNext().Single().AppDataFields[0].Value);
            Assert.Equal("Milk", data.MovePrevious().Single().AppDataFields[0].Value);
            Assert.Equal("Bread", data.MoveLast().Single().AppDataFields[0].Value);
            Assert.Equal("Milk", data.MoveTo(At("10:00:00.3")).Single().AppDataFields[0].Value);
            DateTime first, last;
            Assert.True(data.GetFirstTimeStamp(out first));
            Assert.True(data.GetLastTimeStamp(out last));
            Assert.Equal(new[] { At("10:00:00.3"), At("10:00:01.3") }, new[] { first, last });
        }

        [Fact]
        public void MotionQueryFindsThePicturesMovingInTheMask()
        {
            IMotionQuery query = HostFixture.Open<IMotionQuery>(8738, "MotionQueryService");
            query.Initialize(Service, Camera("Entrance", true));
            bool[] cells = new bool[12];
            cells[5] = true; // row 1, column 1
            query.Execute(cells, At("10:00:00"), At("10:00:02"));
            MotionQueryHit hit = query.GetHits(0, 0).Single();
            Assert.Equal(new[] { At("10:00:00.4"), At("10:00:01") }, new[] { hit.From, hit.To });
            query.Cancel();
        }

        [Fact]
        public void AppDataQueryFindsTheMatchingRecords()
        {
            IAppDataQuery query = HostFixture.Open<IAppDataQuery>(8739, "AppDataQueryService");
            query.Initialize(Service, Camera("Entrance"));
            Assert.Equal(new[] { "Article", "Amount", "Cashier" }, query.GetFieldNames());
            query.Execute(new[] { new AppDataField { Name = "Article", Value = "Bread" } }, At("10:00:00"), At("10:00:02"));
            AppDataQueryHit hit = query.GetHits(0, 0).Single();
            Assert.Equal(new[] { At("10:00:01"), At("10:00:01.4") }, new[] { hit.From, hit.To });
            Assert.Contains(hit.AppDataFields, f => f.Name == "Amount" && f.Value == "2.49");
            query.Cancel();
        }

        [Fact]
        public void AuthentifyRangeReportsTheManipulatedRecord()
        {
            IAuthentifyRange authentify = HostFixture.Open<IAuthentifyRange>(8740, "AuthentifyRangeService");
            authentify.Initialize(Service, Camera("Cash desk dome"));
            authentify.AuthentifyRange(At("11:00:00"), At("11:00:02"));
            Assert.Equal(TaskStatus.Completed, Status(authentify));
            RecType type;
            DateTime time;
            Assert.True(authentify.GetManipulated(out type, out time));
            Assert.Equal(RecType.Video, type);
            Assert.Equal(At("11:00:00.5"), time);
            authentify.AuthentifyRange(At("11:00:00.6"), At("11:00:02"));
            Assert.Equal(TaskStatus.Completed, Status(authentify));
            Assert.False(authentify.GetManipulated(out type, out time));
        }

        [Fact]
        public void DeleteRangeRemovesTheRecordsFromPlayback()
        {
            Guid camera = Camera("Entrance");
            IDeleteRange delete = HostFixture.Open<IDeleteRange>(8741, "DeleteRangeService");
            delete.Initialize(Service, camera);
            try
            {
                delete.DeleteRange(At("10:00:00.4"), At("10:00:00.6"));
                // The stand-in deletes at once, so the first poll already reports it.
                TaskStatus status;
                int progress;
                delete.GetStatus(out status, out progress);
                Assert.Equal(new[] { "Completed", "100" }, new[] { status.ToString(), progress.ToString() });
                Assert.Equal(new[] { At("10:00:00"), At("10:00:01") }, Samples(camera));
            }
            finally
            {
                // The stand-in reads its file again; the proxy fetches the new archives after a reset.
                Recorder.Device.Load();
                Recorder.Device.Reset();
                for (int i = 0; i < 100 && Samples(camera).Length != 3; i++)
                {
                    Thread.Sleep(100);
                }
            }
            Assert.Equal(3, Samples(camera).Length);
        }

        [Fact]
        public void UsersWithoutTheRightAreRefused()
        {
            var guard = new UserCredentials("guard", "guard");
            var op = new UserCredentials("operator", "op");
            Assert.Throws<FaultException<AccessDeniedException>>(() => HostFixture.Open<IPlaybackInfo>(8735, "PlaybackInfoService").Initialize(guard, Camera("Entrance")));
            Assert.Throws<FaultException<AccessDeniedException>>(() => HostFixture.Open<IAudioPlayback>(8736, "AudioPlaybackService").Initialize(guard, Camera("Entrance")));
            Assert.Throws<FaultException<AccessDeniedException>>(() => HostFixture.Open<IAppDataQuery>(8739, "AppDataQueryService").Initialize(op, Camera("Cash desk dome")));
            Assert.Throws<FaultException<AccessDeniedException>>(() => HostFixture.Open<IDeleteRange>(8741, "DeleteRangeService").Initialize(op, Camera("Entrance")));
        }

        private static TaskStatus Status(IModifyRange task)
        {
            TaskStatus status = TaskStatus.Pending;
            int progress;
            for (int i = 0; i < 50 && status == TaskStatus.Pending; i++, Thread.Sleep(100))
            {
                task.GetStatus(out status, out progress);
            }
            return status;
        }

        private static DateTime[] Samples(Guid camera)
        {
            IAudioPlayback audio = HostFixture.Open<IAudioPlayback>(8736, "AudioPlaybackService");
            audio.Initialize(Service, camera);
            return (audio.MoveFirst() ?? new AudioItem[0]).Select(s => s.TimeStamp).ToArray();
        }
    }
}
