using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading;
using Ixdalin.DVR.DVRProxyDCOM;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Xunit;
using TimeZoneInfo = System.TimeZoneInfo;

namespace Tests
{
    /// <summary>
    /// The DVR proxy as DVR creates it, connected to the recorder stand-in and its Recorder.xml.
    /// </summary>
    public class ProxyTests
    {
        private static readonly string User = ConfigurationManager.AppSettings["SuperUser.User"];
        private static readonly string Password = ConfigurationManager.AppSettings["SuperUser.Password"];

        private static bool Until(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        private static DVRProxy Connect(string password = null)
        {
            DVRProxy proxy = new DVRProxy(new UserCredentials(User, password ?? Password), "localhost");
            proxy.Connection.Connect();
            Until(() => proxy.Connection.ConnectionState != ConnectionState.ConnectionState_Connecting);
            return proxy;
        }

        private static void Close(DVRProxy proxy)
        {
            proxy.Connection.Disconnect();
            proxy.Dispose();
        }

        private static DateTime At(string time)
        {
            return DateTime.Parse("2024-03-01T" + time + "Z", null, System.Globalization.DateTimeStyles.AdjustToUniversal);
        }

        private static ISubDevice Device(DVRProxy proxy, string name)
        {
            return proxy.SubDevices.Single(d => d.Name == name);
        }

        private static object Archive(DVRProxy proxy, string camera)
        {
            return typeof(ArchiveMgr).GetProperty("Item").GetValue(proxy.ArchiveMgr, new object[] { Device(proxy, camera).Id });
        }

        // The proxy's interop interfaces (IVideoInput, IRelay, IArchive, ...) are embedded
        // (TypeIdentifier) types, which the compiler hides from other assemblies: they are called
        // by name. Out arguments come back in args.
        private static object Call(object target, string type, string member, params object[] args)
        {
            Type t = typeof(DVRProxy).Assembly.GetType("Ixdalin.VideoSDKs.DVR.DVRProxy." + type, true);
            BindingFlags flags = t.GetProperty(member) == null ? BindingFlags.InvokeMethod
                : args.Length == 0 ? BindingFlags.GetProperty : BindingFlags.SetProperty;
            return t.InvokeMember(member, flags, null, target, args);
        }

        private static object Enum(string type, string value)
        {
            return System.Enum.Parse(typeof(DVRProxy).Assembly.GetType("Ixdalin.VideoSDKs.DVR.DVRProxy." + type, true), value);
        }

        // A cursor move: its result's name, the items' times in items.
        private static string Move(object cursor, string move, out DateTime[] items, params object[] args)
        {
            args = args.Concat(new object[] { null }).ToArray();
            string result = Call(cursor, "Playback.IArchiveCursor", move, args).ToString();
            items = ((IItem[])args.Last() ?? new IItem[0]).Select(i => i.timestamp).ToArray();
            return result;
        }

        [Fact]
        public void ConnectsAsSuperUserWithVersionAndWrongPasswordFails()
        {
            DVRProxy proxy = Connect();
            Assert.Equal(ConnectionState.ConnectionState_Connected, proxy.Connection.ConnectionState);
            Assert.Equal(new Version(8, 8, 0, 50), proxy.ConnectionMgr.Version);
            Close(proxy);

            proxy = Connect("wrong");
            Assert.Equal(ConnectionState.ConnectionState_LogonFailed, proxy.Connection.ConnectionState);
            Close(proxy);

            // A Disconnect while the logon is under way is not undone by it.
            bool disconnected = false;
            proxy = new DVRProxy(new UserCredentials(User, Password), "localhost");
            proxy.ConnectionMgr.ConnectingEvent += (s, e) => { proxy.Connection.Disconnect(); disconnected = true; };
            proxy.Connection.Connect();
            Assert.True(Until(() => disconnected));
            Thread.Sleep(500);
            Assert.Equal(ConnectionState.ConnectionState_Disconnected, proxy.Connection.ConnectionState);
            Close(proxy);
        }

        [Fact]
        public void ListsSubDevicesArchivesAndDatabaseInfo()
        {
            DVRProxy proxy = Connect();
            Assert.Equal(new[] { "Entrance", "Cash desk dome", "Entrance microphone", "Door contact", "POS terminal 1", "Door opener" }, proxy.SubDevices.Select(d => d.Name));
            Assert.Equal("VideoInput VideoInput AudioInput AlarmInput AlarmInput Relay", string.Join(" ", proxy.SubDevices.Select(d => d.DeviceType.ToString().Substring(14))));
            Assert.All(proxy.SubDevices, d => Assert.Same(d, proxy.SubDeviceMgr[d.Id]));
            Assert.Equal("Entrance archive", Call(Archive(proxy, "Entrance"), "Playback.IArchive", "Name"));
            Assert.Equal("Cash desk archive", Call(Archive(proxy, "Cash desk dome"), "Playback.IArchive", "Name"));
            DatabaseInfo info = proxy.ArchiveMgr.GetDatabaseInfo();
            Assert.Equal(new[] { "Entrance archive", "Cash desk archive" }, info.PlaybackInfo.Select(p => p.Name));
            Assert.Equal(Device(proxy, "Entrance").Id, info.PlaybackInfo[0].Id);
            Assert.Equal(new[] { 500000, 64000 }, info.DriveInfo.Select(d => d.TotalSize));
            Close(proxy);
        }

        [Fact]
        public void ResetFromTheRecorderReconnects()
        {
            DVRProxy proxy = Connect();
            ISubDevice camera = Device(proxy, "Entrance");
            bool reset = false;
            proxy.ConnectionMgr.ResetEvent += (s, e) => reset = true;
            Recorder.Device.Reset();
            // The reconnect builds the sub-devices anew.
            Assert.True(Until(() => reset && proxy.SubDevices.Length == 6 && Device(proxy, "Entrance") != camera));
            Assert.Equal(ConnectionState.ConnectionState_Connected, proxy.Connection.ConnectionState);
            Close(proxy);
        }

        [Fact]
        public void RelaySwitchesAndReportsItsStatus()
        {
            DVRProxy proxy = Connect();
            ISubDeviceEx relay = (ISubDeviceEx)Device(proxy, "Door opener");
            List<RelayStatus> reported = new List<RelayStatus>();
            relay.SubDeviceChanged += (s, e) => reported.Add(((RelayInfo)e.SubDeviceInfo).Status);
            Call(relay, "Live.IRelay", "SwitchOn");
            Assert.True(Recorder.Device.RelayOn(31));
            Assert.Equal("RelayStatus_On", Call(relay, "Live.IRelay", "status").ToString());
            Call(relay, "Live.IRelay", "SwitchOff");
            Assert.False(Recorder.Device.RelayOn(31));
            Assert.Equal("On Off", string.Join(" ", reported));
            Close(proxy);
        }

        [Fact]
        public void DomeCameraTakesPtzOrders()
        {
            DVRProxy proxy = Connect();
            Assert.Null(Call(Device(proxy, "Entrance"), "Live.IVideoInput", "PTZControl"));
            object ptz = Call(Device(proxy, "Cash desk dome"), "Live.IVideoInput", "PTZControl");
            Assert.Equal(new[] { "Light on", "Wiper" }, Call(ptz, "Live.IPTZControl", "Commands"));
            Assert.Equal(new[] { "Entrance", "Cash desk" }, Call(ptz, "Live.IPTZControl", "Prepositions"));
            Call(ptz, "Live.IPTZControl", "Move", 3, -2);
            Call(ptz, "Live.IPTZControl", "Zoom", 1);
            Call(ptz, "Live.IPTZControl", "Focus", -4);
            Call(ptz, "Live.IPTZControl", "Iris", 5);
            Call(ptz, "Live.IPTZControl", "SendCommand", "Wiper");
            Call(ptz, "Live.IPTZControl", "MoveToPreposition", "Cash desk");
            Recorder.PtzState state = Recorder.Device.Ptz(2);
            Assert.Equal(new[] { 3, -2, 1, -4, 5, 2, 2 }, new[] { state.Pan, state.Tilt, state.Zoom, state.Focus, state.Iris, state.Command, state.SavedPosition });
            // Back to the XML's camera: reload, and the connected proxies fetch it again.
            Recorder.Device.Load();
            Recorder.Device.Reset();
            Assert.True(Until(() => proxy.SubDevices.Length == 6));
            Close(proxy);
        }

        [Fact]
        public void VideoCursorMovesThroughThePictures()
        {
            DVRProxy proxy = Connect();
            object cursor = Call(Archive(proxy, "Entrance"), "Playback.IArchive", "CreateArchiveCursor", Enum("Playback.ArchiveDataStreams", "ArchiveDataStreams_Video"));
            DateTime[] items;
            Assert.Equal("MoveResult_Succeeded", Move(cursor, "MoveNext", out items));
            Assert.Equal(new[] { At("10:00:00"), At("10:00:00.2"), At("10:00:00.4") }, items);
            Assert.Equal("MoveResult_Succeeded", Move(cursor, "MoveNext", out items));
            Assert.Equal(new[] { At("10:00:01"), At("10:00:01.2"), At("10:00:01.4") }, items);
            Assert.Equal("MoveResult_EndOfStream", Move(cursor, "MoveNext", out items));
            Call(cursor, "Playback.IArchiveCursor", "KeyItemsOnly", true);
            Assert.Equal("MoveResult_Succeeded", Move(cursor, "MoveTo", out items, At("10:00:01.2")));
            Assert.Equal(new[] { At("10:00:01") }, items);
            Assert.Equal("MoveResult_Succeeded", Move(cursor, "MovePrevious", out items));
            Assert.Equal(new[] { At("10:00:00") }, items);
            Close(proxy);
        }

        [Fact]
        public void ProtectRangeRunsToCompleted()
        {
            DVRProxy proxy = Connect();
            object archive = Archive(proxy, "Entrance");
            foreach (bool protect in new[] { true, false })
            {
                object task = Call(archive, "Playback.IArchive", "ProtectRange", At("10:00:00"), At("10:00:00.4"), protect);
                object[] status = new object[2];
                Assert.True(Until(() => Call(task, "Playback.ITask", "GetStatus", status) == null && status[0].ToString() == "TaskStatus_Completed"));
                Array timeline = (Array)Call(archive, "Playback.IArchive", "GetTimeLineInfo", At("10:00:00"), Enum("Playback.Granularity", "Granularity_Second"), 1);
                Assert.Equal(protect, ((int)timeline.GetValue(0) & 8) != 0);
            }
            Close(proxy);
        }

        [Fact]
        public void SystemInfoGivesVersionTimeZoneAndTime()
        {
            DVRProxy proxy = Connect();
            ISystemInfo info = proxy.SystemInfo;
            int major, minor, build, revision;
            info.GetVersionNumber(out major, out minor, out build, out revision);
            Assert.Equal(new[] { 8, 8, 0, 50 }, new[] { major, minor, build, revision });
            object[] zone = new object[7];
            Call(info, "Core.ISystemInfo", "GetWin32TimeZoneInformation", zone);
            Assert.Equal(-(int)TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes, zone[0]);
            Assert.Equal(TimeZoneInfo.Local.StandardName, zone[1]);
            Assert.InRange(info.GetCurrentUniversalTime(), DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow.AddSeconds(5));
            Close(proxy);
        }

        [Fact]
        public void EventReaderWalksForwardAndBack()
        {
            DVRProxy proxy = Connect();
            object reader = Call(Archive(proxy, "Entrance"), "Playback.IArchive", "GetEventReader");
            object motion = Enum("Playback.EventType", "EventType_Motion");
            Func<string, object, string, DateTime?> find = (move, type, time) =>
            {
                object[] args = { type, At(time), null };
                return (bool)Call(reader, "Playback.IEventReader", move, args) ? (DateTime?)args[2] : null;
            };
            Assert.Equal(At("10:00:00.4"), find("GetNextEvent", motion, "10:00:00"));
            Assert.Equal(At("10:00:01"), find("GetNextEvent", motion, "10:00:00.4"));
            Assert.Equal(At("10:00:01.4"), find("GetNextEvent", motion, "10:00:01"));
            Assert.Null(find("GetNextEvent", motion, "10:00:01.4"));
            Assert.Equal(At("10:00:01"), find("GetPreviousEvent", Enum("Playback.EventType", "EventType_Protected"), "10:00:01.4"));
            Assert.Equal(At("10:00:00.4"), find("GetPreviousEvent", motion, "10:00:01"));
            Assert.Null(find("GetPreviousEvent", motion, "10:00:00.4"));
            Close(proxy);
        }
    }
}
