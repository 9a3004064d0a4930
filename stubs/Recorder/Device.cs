// Stand-in for the recorder's COM servers (ConnectionServer, JobServer, DBServer, dome camera unit):
// the one device state all their objects share, read from Recorder.xml beside the program, and the
// public calls with which a test or a driver changes it (an alarm input toggles, a relay reports,
// a reset, a live picture or sample arrives). With the setting Recorder.LiveInterval (ms) its
// cameras and microphones send live data by themselves. Sinks are always called outside the lock.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using CommonInterfacesLib;
using DBServerLib;

namespace Recorder
{
    public static class Device
    {
        internal static readonly object Sync = new object();
        private static bool loaded;
        private static System.Threading.Timer liveTimer;
        private static readonly List<string> requests = new List<string>();

        internal static int Major, Minor, Build, Subminor;
        internal static XElement Zone;
        internal static readonly List<User> Users = new List<User>();
        internal static readonly List<VideoIn> Videos = new List<VideoIn>();
        internal static readonly List<AudioIn> Audios = new List<AudioIn>();
        internal static readonly List<Input> Inputs = new List<Input>();
        internal static readonly List<ArchiveData> Archives = new List<ArchiveData>();
        internal static readonly List<DriveData> Drives = new List<DriveData>();
        internal static readonly List<JobServerLib._ILiveImage2Events> ResetSinks = new List<JobServerLib._ILiveImage2Events>();
        internal static readonly List<Ctrl> Controls = new List<Ctrl>();

        #region Calls for a test or a driver

        /// <summary>
        /// (Re)reads Recorder.xml: devices, users and recordings start from the file again; live
        /// controls and recorded requests are dropped, reset sinks stay registered (Reset() then
        /// makes a connected proxy fetch the new controls).
        /// </summary>
        public static void Load()
        {
            XElement x = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Recorder.xml"));
            lock (Sync)
            {
                ulong now = Now();
                XElement v = x.Element("version");
                Major = (int)v.Attribute("major");
                Minor = (int)v.Attribute("minor");
                Build = (int)v.Attribute("build");
                Subminor = (int)v.Attribute("subminor");
                Zone = x.Element("timeZone");
                Reset(Users, x.Descendants("user").Select(u => new User
                {
                    Name = (string)u.Attribute("name"), Password = (string)u.Attribute("password"),
                    Live = Ids(u, "live"), Archive = Ids(u, "archive"), Data = Ids(u, "data"),
                    Delete = Ids(u, "delete"), Relays = Ids(u, "relays")
                }));
                Reset(Videos, x.Descendants("camera").Select(c => new VideoIn
                {
                    Id = (int)c.Attribute("id"), Name = (string)c.Attribute("name"), Time = now,
                    On = (bool?)c.Attribute("signal") ?? true, Type = Enum<enumCameraType>(c, "type"),
                    Sensor = (bool?)c.Attribute("sensor") ?? false, Dome = (bool?)c.Attribute("dome") ?? false,
                    Recording = Enum<enumRecordingMode>(c, "recording"), AudioId = (int?)c.Attribute("audio") ?? 0,
                    Commands = Pairs(c, "command"), Positions = Pairs(c, "position")
                }));
                Reset(Audios, x.Descendants("audio").Select(a => new AudioIn
                {
                    Id = (int)a.Attribute("id"), Name = (string)a.Attribute("name"), Time = now, On = (bool?)a.Attribute("ok") ?? true
                }));
                Reset(Inputs, x.Descendants("input").Concat(x.Descendants("relay")).Select(i => new Input
                {
                    Id = (int)i.Attribute("id"), Name = (string)i.Attribute("name"), Time = now, On = (bool?)i.Attribute("on") ?? false,
                    Type = Enum<enumInputType>(i, "type"), Relay = i.Name == "relay",
                    Data = i.Elements("pos").Select(p => new PosRecord((int)i.Attribute("id"), Time(p, "time"), Time(p, "deviceTime"),
                        (ulong)p.Attribute("extAlarmId"), p.Elements("field").Select(f => (object)f.Value).ToArray())).FirstOrDefault()
                }));
                Reset(Archives, x.Descendants("archive").Select(Archive));
                Reset(Drives, x.Descendants("drive").Select(d => new DriveData
                {
                    Drive = (sbyte)((string)d.Attribute("letter"))[0], Root = (string)d.Attribute("root"),
                    Type = Enum<enumDriveType>(d, "type"), State = Enum<enumDriveState>(d, "state"),
                    TotalSize = (int)d.Attribute("total"), FreeSize = (int)d.Attribute("free"), UsedSize = (int)d.Attribute("used"),
                    IsWriteable = (bool)d.Attribute("writeable"), IsCompressed = (bool)d.Attribute("compressed")
                }));
                Controls.Clear();
                requests.Clear();
                loaded = true;
                int interval;
                if (liveTimer == null && int.TryParse(ConfigurationManager.AppSettings["Recorder.LiveInterval"], out interval))
                    liveTimer = new System.Threading.Timer(state => DeliverLive(), null, interval, interval);
            }
        }

        /// <summary>
        /// The recorder restarts its live side: every registered _ILiveImage2Events sink gets OnReset.
        /// </summary>
        public static void Reset()
        {
            JobServerLib._ILiveImage2Events[] sinks;
            lock (Sync)
                sinks = ResetSinks.ToArray();
            foreach (var sink in sinks)
                sink.OnReset();
        }

        public static void SetAlarmInput(int id, bool on)
        {
            Switch(id, false, on);
        }

        /// <summary>
        /// The relay reports a new state, as after IOutputCtrl.Activate / Deactivate.
        /// </summary>
        public static void SetRelay(int id, bool on)
        {
            Switch(id, true, on);
        }

        public static bool RelayOn(int id)
        {
            lock (Sync)
                return Find(Inputs.Where(i => i.Relay), id).On;
        }

        public static void SetVideoStatus(int cameraId, bool signal, bool motion)
        {
            List<Action> calls;
            lock (Sync)
            {
                VideoIn v = Find(Videos, cameraId);
                v.On = signal;
                v.Motion = motion;
                v.Time = Now();
                calls = StatusCalls(v);
            }
            Fire(calls);
        }

        public static void SetAudioStatus(int audioId, bool ok)
        {
            List<Action> calls;
            lock (Sync)
            {
                AudioIn a = Find(Audios, audioId);
                a.On = ok;
                a.Time = Now();
                calls = StatusCalls(a);
            }
            Fire(calls);
        }

        /// <summary>
        /// The camera's next recorded picture (cycling through its archive) arrives live, stamped
        /// now: pushed to the registered picture sinks, else kept for RequestPicture.
        /// </summary>
        public static void DeliverLivePicture(int cameraId)
        {
            List<Action> calls;
            lock (Sync)
            {
                VideoIn v = Find(Videos, cameraId);
                calls = DataCalls(v, Next(v, Pictures(v)));
            }
            Fire(calls);
        }

        /// <summary>
        /// Like DeliverLivePicture, with the audio samples recorded for the camera whose audio
        /// input this is.
        /// </summary>
        public static void DeliverLiveSample(int audioId)
        {
            List<Action> calls;
            lock (Sync)
            {
                AudioIn a = Find(Audios, audioId);
                calls = DataCalls(a, Next(a, Samples(a)));
            }
            Fire(calls);
        }

        /// <summary>
        /// What the dome camera was last told (speeds, saved position, command).
        /// </summary>
        public static PtzState Ptz(int cameraId)
        {
            lock (Sync)
                return Find(Videos, cameraId).Ptz;
        }

        /// <summary>
        /// Restart and reset requests in order, e.g. "Fire_OnReset(JobServer.exe)", "ResetArchiveList()".
        /// </summary>
        public static string[] Requests
        {
            get { lock (Sync) return requests.ToArray(); }
        }

        #endregion

        #region Shared helpers

        internal static void Ensure()
        {
            lock (Sync)
                if (!loaded)
                    Load();
        }

        internal static void Request(string request)
        {
            lock (Sync)
                requests.Add(request);
        }

        internal static ulong Now()
        {
            return (ulong)DateTime.UtcNow.ToFileTimeUtc();
        }

        /// <summary>
        /// An unknown id fails as the COM server does, with E_INVALIDARG. Loads the file first if
        /// nothing is loaded yet (a driver call before any connection).
        /// </summary>
        internal static T Find<T>(IEnumerable<T> units, int id) where T : Unit
        {
            Ensure();
            T unit = units.FirstOrDefault(u => u.Id == id);
            if (unit == null)
                throw new ArgumentException("unknown id " + id);
            return unit;
        }

        internal static User Check(string name, string password)
        {
            lock (Sync)
                return Users.FirstOrDefault(u => u.Name == name && u.Password == password);
        }

        internal static string Iid(Type type)
        {
            return type.GUID.ToString("B").ToUpperInvariant();
        }

        /// <summary>
        /// Rows as a two-dimensional array, the shape the recorder's list calls return; no rows give null.
        /// </summary>
        internal static object Grid(IList<object[]> rows)
        {
            if (rows.Count == 0)
                return null;
            var grid = new object[rows.Count, rows[0].Length];
            for (int i = 0; i < rows.Count; i++)
                for (int j = 0; j < rows[i].Length; j++)
                    grid[i, j] = rows[i][j];
            return grid;
        }

        internal static unsafe void Copy(byte[] source, ref byte destination)
        {
            fixed (byte* p = &destination)
                Marshal.Copy(source, 0, (IntPtr)p, source.Length);
        }

        private static void Fire(List<Action> calls)
        {
            foreach (Action call in calls)
                call();
        }

        private static void Switch(int id, bool relay, bool on)
        {
            List<Action> calls;
            lock (Sync)
            {
                Input input = Find(Inputs.Where(i => i.Relay == relay), id);
                input.On = on;
                input.Time = Now();
                calls = StatusCalls(input);
            }
            Fire(calls);
        }

        internal static void Switch(Input input, bool on)
        {
            Switch(input.Id, input.Relay, on);
        }

        // Under the lock: each status sink of the unit's controls gets a one-element status array.
        private static List<Action> StatusCalls(Unit unit)
        {
            var calls = new List<Action>();
            foreach (Ctrl ctrl in Controls.Where(c => c.Unit == unit))
                foreach (object sink in ctrl.StatusSinks)
                {
                    object[] status = { unit.Info() };
                    calls.Add(() => ctrl.Status(sink, status));
                }
            return calls;
        }

        // Under the lock: the record becomes the unit's newest live record; controls with data
        // sinks take what they have not seen yet.
        private static List<Action> DataCalls(Unit unit, Rec record)
        {
            unit.Live.Add(new KeyValuePair<long, Rec>(++unit.Seq, record));
            if (unit.Live.Count > 16)
                unit.Live.RemoveAt(0);
            var calls = new List<Action>();
            foreach (Ctrl ctrl in Controls.Where(c => c.Unit == unit && c.DataSinks.Count > 0))
            {
                object[] items = ctrl.Pending();
                if (items != null)
                    foreach (object sink in ctrl.DataSinks)
                        foreach (object item in items)
                            calls.Add(() => ctrl.Push(sink, item));
            }
            return calls;
        }

        private static IEnumerable<List<Rec>> Pictures(VideoIn v)
        {
            return Archives.Where(a => a.CameraID == v.Id).Select(a => a.Pictures);
        }

        private static IEnumerable<List<Rec>> Samples(AudioIn a)
        {
            var cameras = Videos.Where(v => v.AudioId == a.Id).Select(v => v.Id).ToList();
            return Archives.Where(r => cameras.Contains(r.CameraID)).Select(r => r.Samples);
        }

        // Each interval: the next picture of every camera with signal and the next sample of every
        // audio input that is OK; units with nothing recorded are skipped.
        private static void DeliverLive()
        {
            int[] cameras, audios;
            lock (Sync)
            {
                cameras = Videos.Where(v => v.On && Pictures(v).Any(l => l.Count > 0)).Select(v => v.Id).ToArray();
                audios = Audios.Where(a => a.On && Samples(a).Any(l => l.Count > 0)).Select(a => a.Id).ToArray();
            }
            foreach (int id in cameras)
                DeliverLivePicture(id);
            foreach (int id in audios)
                DeliverLiveSample(id);
        }

        private static Rec Next(Unit unit, IEnumerable<List<Rec>> lists)
        {
            List<Rec> recorded = lists.SelectMany(l => l).ToList();
            if (recorded.Count == 0)
                throw new InvalidOperationException(unit.Name + " has nothing recorded");
            return recorded[unit.Next++ % recorded.Count].At(Now());
        }

        private static void Reset<T>(List<T> list, IEnumerable<T> items)
        {
            list.Clear();
            list.AddRange(items);
        }

        #endregion

        #region Reading Recorder.xml

        private static ArchiveData Archive(XElement a)
        {
            var archive = new ArchiveData
            {
                ID = (int)a.Attribute("id"), CameraID = (int)a.Attribute("camera"), Name = (string)a.Attribute("name")
            };
            int dimX = (int)a.Attribute("dimX"), dimY = (int)a.Attribute("dimY");
            archive.Pictures.AddRange(a.Elements("picture").Select(p => Flags(new PictureRecord
            {
                Frame = Hex((string)p.Attribute("data")), FrameNumber = (short)(int)p.Attribute("frame"),
                Key = (bool)p.Attribute("key"), EncodingMethod = Enum<tVideoComprAlg>(a, "video"),
                Event = Enum<enumEventType>(p, "event"), DimX = dimX, DimY = dimY,
                Cells = ((string)p.Attribute("cells") ?? "").Where(char.IsDigit).Select(c => (byte)(c - '0')).ToArray()
            }, p)).OrderBy(r => r.Time));
            archive.Samples.AddRange(a.Elements("sample").Select(s => Flags(new AudioRecord
            {
                Sample = Hex((string)s.Attribute("data")), EncodingMethod = Enum<tAudioComprAlg>(a, "audio"),
                SampleParameters = Enum<tAudioSampleParams>(a, "sample")
            }, s)).OrderBy(r => r.Time));
            archive.Records.AddRange(a.Elements("record").Select(r => Flags(new AppDataRecord
            {
                DeviceID = (int)r.Attribute("device"), RecName = (string)r.Attribute("name"),
                Start = Time(r, "alarmStart"), End = Time(r, "alarmEnd"),
                FieldList = r.Elements("field").Select(f => new KeyValuePair<string, string>((string)f.Attribute("name"), (string)f.Attribute("value"))).ToList()
            }, r)).OrderBy(r => r.Time));
            return archive;
        }

        private static Rec Flags(Rec record, XElement e)
        {
            record.Time = Time(e, "time");
            record.Protected = (bool?)e.Attribute("protected") ?? false;
            record.Manipulated = (bool?)e.Attribute("manipulated") ?? false;
            return record;
        }

        private static ulong Time(XElement e, string name)
        {
            return (ulong)DateTime.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal).ToFileTimeUtc();
        }

        private static T Enum<T>(XElement e, string name)
        {
            return (T)System.Enum.Parse(typeof(T), (string)e.Attribute(name));
        }

        private static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber)).ToArray();
        }

        // "*" (all) gives null.
        private static HashSet<int> Ids(XElement e, string name)
        {
            string ids = ((string)e.Attribute(name) ?? "").Trim();
            return ids == "*" ? null : new HashSet<int>(ids.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
        }

        private static List<KeyValuePair<int, string>> Pairs(XElement e, string name)
        {
            return e.Elements(name).Select(p => new KeyValuePair<int, string>((int)p.Attribute("id"), (string)p.Attribute("name"))).ToList();
        }

        #endregion
    }

    /// <summary>
    /// The last orders a dome camera got through ICamera.
    /// </summary>
    public class PtzState
    {
        public int Pan, Tilt, Iris, Focus, Zoom, SavedPosition, Command;
    }

    internal class User
    {
        internal string Name, Password;
        // null: every id
        internal HashSet<int> Live, Archive, Data, Delete, Relays;
    }

    /// <summary>
    /// One recorder device; On is signal present / audio OK / input active. Live holds the newest
    /// live records with their sequence numbers.
    /// </summary>
    internal abstract class Unit
    {
        internal int Id;
        internal string Name;
        internal ulong Time;
        internal bool On;
        internal long Seq;
        internal int Next;
        internal readonly List<KeyValuePair<long, Rec>> Live = new List<KeyValuePair<long, Rec>>();

        internal abstract object Info();
    }

    internal class VideoIn : Unit
    {
        internal enumCameraType Type;
        internal bool Sensor, Motion, Dome;
        internal enumRecordingMode Recording;
        internal int AudioId;
        internal List<KeyValuePair<int, string>> Commands, Positions;
        internal readonly PtzState Ptz = new PtzState();

        internal override object Info() { return new VideoState(this); }
    }

    internal class AudioIn : Unit
    {
        internal override object Info() { return new AudioState(this); }
    }

    internal class Input : Unit
    {
        internal enumInputType Type;
        internal bool Relay;
        internal PosRecord Data;

        internal override object Info() { return new InputState(this); }
    }
}
