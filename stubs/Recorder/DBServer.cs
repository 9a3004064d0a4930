// Stand-in for the recorder's database server (DBServer COM server): archive list, database and
// drive info, cursors over the recorded pictures, audio samples and app-data records, queries,
// and the authentify / delete / protect range tasks, all on the data Device read from
// Recorder.xml. A time counter is the record's own time stamp (FILETIME, UTC); tasks and queries
// complete within Execute.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonInterfacesLib;
using DBServerLib;

namespace Recorder
{
    internal class Database : IArchiveViewer2, IDatabaseInfo, IConfigArchives
    {
        public void GetArchives(out object vArchives)
        {
            lock (Device.Sync)
                vArchives = Device.Grid(Device.Archives.Select(a => new object[] { Device.Iid(typeof(IArchiveInfo)), a, Device.Iid(typeof(IArchive)), a }).ToList());
        }

        public void CheckConnection()
        {
        }

        public object GetArchives()
        {
            lock (Device.Sync)
                return Device.Archives.Count == 0 ? null : Device.Archives.ToArray<object>();
        }

        public object GetDrives()
        {
            lock (Device.Sync)
                return Device.Drives.Count == 0 ? null : Device.Drives.ToArray<object>();
        }

        public bool ResetArchiveList()
        {
            Device.Request("ResetArchiveList()");
            return true;
        }
    }

    internal class DriveData : IDriveInfo2
    {
        public sbyte Drive { get; set; }
        public enumDriveType Type { get; set; }
        public int TotalSize { get; set; }
        public int FreeSize { get; set; }
        public int UsedSize { get; set; }
        public enumDriveState State { get; set; }
        public bool IsWriteable { get; set; }
        public bool IsCompressed { get; set; }
        public string Root { get; set; }
    }

    /// <summary>
    /// One camera's archive: its info and the archive object itself. Sizes are bytes.
    /// </summary>
    internal class ArchiveData : IArchiveInfoEx, IArchive2
    {
        internal readonly List<Rec> Pictures = new List<Rec>(), Samples = new List<Rec>(), Records = new List<Rec>();

        public int ID { get; set; }
        public string Name { get; set; }
        public int CameraID { get; set; }

        internal IEnumerable<Rec> All()
        {
            return Pictures.Concat(Samples).Concat(Records);
        }

        private int Bytes(IEnumerable<Rec> records)
        {
            lock (Device.Sync)
                return records.Sum(r => r.Bytes);
        }

        public long RecordCount { get { lock (Device.Sync) return All().Count(); } }
        public int UsedSizeVideo { get { return Bytes(Pictures); } }
        public int UsedSizeAudio { get { return Bytes(Samples); } }
        public int UsedSizeAppData { get { return Bytes(Records); } }
        public int UsedDiskSpace { get { return Bytes(All()); } }
        public int AverageImgSize { get { lock (Device.Sync) return Pictures.Count == 0 ? 0 : UsedSizeVideo / Pictures.Count; } }
        public int ProtectedDataSize { get { return Bytes(All().Where(r => r.Protected)); } }

        public IVideoArchive GetVideoArchive() { return new Cursor(Pictures, true, 1); }
        public IAudioArchive GetAudioArchive() { return new Cursor(Samples, false, 10); }
        public IDataArchive GetDataArchive() { return new Cursor(Records, false, 10); }
        public IQuery GetQuery() { return new Query(this); }
        public IAuthentify GetAuthentify() { return new Authentify(this); }
        public IDeleteRange GetDeleteRange() { return new DeleteRange(this); }
        public IProtectRange GetProtectRange() { return new ProtectRange(this); }

        /// <summary>
        /// ItemCount slots of the resolution's length from TimeCursor, each the TimelineItem flags
        /// (as int) of what was recorded in it.
        /// </summary>
        public object GetTimeline(ulong TimeCursor, enumTimelineResolution Resolution, ushort ItemCount)
        {
            int seconds = Resolution == enumTimelineResolution.Timeline_Day ? 86400
                        : Resolution == enumTimelineResolution.Timeline_Hour ? 3600
                        : Resolution == enumTimelineResolution.Timeline_10Minutes ? 600
                        : Resolution == enumTimelineResolution.Timeline_Minute ? 60
                        : Resolution == enumTimelineResolution.Timeline_10Seconds ? 10 : 1;
            ulong step = (ulong)TimeSpan.FromSeconds(seconds).Ticks;
            var items = new int[ItemCount];
            lock (Device.Sync)
                foreach (Rec r in All().Where(r => r.Time >= TimeCursor && (r.Time - TimeCursor) / step < ItemCount))
                    items[(r.Time - TimeCursor) / step] |= r.Timeline();
            return items;
        }

        public uint GetLastValidTimeZoneInformation(out int pBias, out string pStandardName, out _SYSTEMTIME pStandardDate, out int pStandardBias,
            out string pDaylightName, out _SYSTEMTIME pDaylightDate, out int pDaylightBias, out enumArchiveType pArchiveType)
        {
            var z = Device.Zone;
            pBias = (int)z.Attribute("bias");
            pStandardName = (string)z.Attribute("standardName");
            pStandardDate = Date((string)z.Attribute("standardDate"));
            pStandardBias = (int)z.Attribute("standardBias");
            pDaylightName = (string)z.Attribute("daylightName");
            pDaylightDate = Date((string)z.Attribute("daylightDate"));
            pDaylightBias = (int)z.Attribute("daylightBias");
            pArchiveType = enumArchiveType.DataArchive;
            return 0;
        }

        // "month,week,day of week,hour", as TIME_ZONE_INFORMATION gives the change dates.
        private static _SYSTEMTIME Date(string date)
        {
            ushort[] d = date.Split(',').Select(ushort.Parse).ToArray();
            return new _SYSTEMTIME { wMonth = d[0], wDay = d[1], wDayOfWeek = d[2], wHour = d[3] };
        }
    }

    /// <summary>
    /// A position in one stream of an archive. A move returns a batch as object[]: ItemCount
    /// records, or for video GopCount groups of pictures from a key frame (only the key frames
    /// after SetIFrameOnly(true)). The position is kept as the batch's first and last time, so
    /// deleting records does not disturb it.
    /// </summary>
    internal class Cursor : IVideoArchive2, IAudioArchive, IDataArchive
    {
        private readonly List<Rec> records;
        private readonly bool video;
        private int count;
        private bool iFrameOnly;
        private bool placed;
        private ulong first, last;

        internal Cursor(List<Rec> records, bool video, int count)
        {
            this.records = records;
            this.video = video;
            this.count = count;
        }

        public int ItemCount { get { return count; } set { count = value; } }
        public int GopCount { get { return count; } set { count = value; } }

        public void SetIFrameOnly(bool bIFrameOnly)
        {
            iFrameOnly = bIFrameOnly;
        }

        private bool Key(Rec r)
        {
            return !video || ((PictureRecord)r).Key;
        }

        // Indexes where a unit (a record, or a group of pictures) starts.
        private List<int> Starts()
        {
            return Enumerable.Range(0, records.Count).Where(i => Key(records[i])).ToList();
        }

        private enumMoveResult Move(Func<List<int>, int> pick, enumMoveResult none, out object vItems)
        {
            lock (Device.Sync)
            {
                vItems = null;
                List<int> starts = Starts();
                if (starts.Count == 0)
                    return enumMoveResult.MoveResult_ArchiveEmpty;
                int unit = pick(starts);
                if (unit < 0)
                    return none;
                int end = Math.Min(starts.Count, unit + Math.Max(count, 1));
                int stop = end < starts.Count ? starts[end] : records.Count;
                vItems = records.Skip(starts[unit]).Take(stop - starts[unit]).Where(r => !iFrameOnly || Key(r)).ToArray<object>();
                first = records[starts[unit]].Time;
                last = records[stop - 1].Time;
                placed = true;
                return enumMoveResult.MoveResult_OK;
            }
        }

        public enumMoveResult MoveFirst(out object vItems)
        {
            return Move(s => 0, enumMoveResult.MoveResult_OK, out vItems);
        }

        public enumMoveResult MoveLast(out object vItems)
        {
            return Move(s => Math.Max(0, s.Count - Math.Max(count, 1)), enumMoveResult.MoveResult_OK, out vItems);
        }

        public enumMoveResult MoveNext(out object vItems)
        {
            if (!placed)
                return MoveFirst(out vItems);
            return Move(s => s.FindIndex(i => records[i].Time > last), enumMoveResult.MoveResult_EndOfArchive, out vItems);
        }

        public enumMoveResult MovePrevious(out object vItems)
        {
            if (!placed)
                return MoveLast(out vItems);
            return Move(s =>
            {
                int before = s.Count(i => records[i].Time < first);
                return before == 0 ? -1 : Math.Max(0, before - Math.Max(count, 1));
            }, enumMoveResult.MoveResult_BeginOfArchive, out vItems);
        }

        // Video starts at the key frame of the counter's group of pictures.
        public enumMoveResult MoveTo(ulong TimeCounter, out object vItems)
        {
            return Move(s =>
            {
                int index = records.FindIndex(r => r.Time == TimeCounter);
                return index < 0 ? -1 : Math.Max(0, s.FindLastIndex(i => i <= index));
            }, enumMoveResult.MoveResult_NotFound, out vItems);
        }

        public enumMoveResult GetFirstTimeCounter(out ulong TimeCounter)
        {
            lock (Device.Sync)
            {
                TimeCounter = records.Count == 0 ? 0 : records[0].Time;
                return records.Count == 0 ? enumMoveResult.MoveResult_ArchiveEmpty : enumMoveResult.MoveResult_OK;
            }
        }

        public enumMoveResult GetLastTimeCounter(out ulong TimeCounter)
        {
            lock (Device.Sync)
            {
                TimeCounter = records.Count == 0 ? 0 : records[records.Count - 1].Time;
                return records.Count == 0 ? enumMoveResult.MoveResult_ArchiveEmpty : enumMoveResult.MoveResult_OK;
            }
        }

        /// <summary>
        /// Current is 0 unless a record has exactly this time; previous and next are the nearest
        /// older and newer records (0 if none).
        /// </summary>
        public enumMoveResult GetTimeCounter(ulong TimeStamp, out ulong CurrTimeCounter, out ulong PrevTimeCounter, out ulong NextTimeCounter)
        {
            lock (Device.Sync)
            {
                CurrTimeCounter = records.Any(r => r.Time == TimeStamp) ? TimeStamp : 0;
                PrevTimeCounter = records.Where(r => r.Time < TimeStamp).Select(r => r.Time).LastOrDefault();
                NextTimeCounter = records.Where(r => r.Time > TimeStamp).Select(r => r.Time).FirstOrDefault();
                if (records.Count == 0)
                    return enumMoveResult.MoveResult_ArchiveEmpty;
                if (TimeStamp < records[0].Time)
                    return enumMoveResult.MoveResult_BeginOfArchive;
                if (TimeStamp > records[records.Count - 1].Time)
                    return enumMoveResult.MoveResult_EndOfArchive;
                return enumMoveResult.MoveResult_OK;
            }
        }

        public ulong GetTimeStamp(ulong TimeCounter)
        {
            return TimeCounter;
        }

        public enumMoveResult GetNextEvent(ulong CurrTimeStamp, enumEventType Event, out ulong NewCounter)
        {
            return FindEvent(r => r.Time > CurrTimeStamp && r.Is(Event), false, enumMoveResult.MoveResult_EndOfArchive, out NewCounter);
        }

        public enumMoveResult GetPreviousEvent(ulong CurrTimeStamp, enumEventType Event, out ulong NewCounter)
        {
            return FindEvent(r => r.Time < CurrTimeStamp && r.Is(Event), true, enumMoveResult.MoveResult_BeginOfArchive, out NewCounter);
        }

        private enumMoveResult FindEvent(Func<Rec, bool> match, bool backwards, enumMoveResult none, out ulong counter)
        {
            lock (Device.Sync)
            {
                Rec found = backwards ? records.LastOrDefault(match) : records.FirstOrDefault(match);
                counter = found == null ? 0 : found.Time;
                return records.Count == 0 ? enumMoveResult.MoveResult_ArchiveEmpty : found == null ? none : enumMoveResult.MoveResult_OK;
            }
        }
    }

    /// <summary>
    /// Motion query: the parameter is short[DimY, DimX], non-zero for the cells searched; a hit
    /// is a run of consecutive pictures moving in one of them. App-data query: the parameter is
    /// object[n, 2] of field name and value (an empty value matches any); a hit is a record
    /// holding all of them, from its alarm start to its alarm end.
    /// </summary>
    internal class Query : IQuery
    {
        private readonly ArchiveData archive;
        private enumQueryStatus status = enumQueryStatus.Query_Completed;
        private object[] hits;

        internal Query(ArchiveData archive)
        {
            this.archive = archive;
        }

        public void GetFields(out object vFields)
        {
            lock (Device.Sync)
                vFields = Device.Grid(archive.Records.Cast<AppDataRecord>().SelectMany(r => r.FieldList.Select(f => f.Key)).Distinct()
                    .Select(name => new object[] { name }).ToList());
        }

        public void Execute(enumQueryType Type, ulong From, ulong To, object vParam)
        {
            lock (Device.Sync)
            {
                var found = new List<QueryHit>();
                if (Type == enumQueryType.QueryType_Motion)
                {
                    QueryHit run = null;
                    foreach (PictureRecord picture in archive.Pictures)
                    {
                        if (picture.Time < From || picture.Time > To || !picture.Moves((short[,])vParam))
                            run = null;
                        else if (run == null)
                            found.Add(run = new QueryHit { StartTime = picture.Time, EndTime = picture.Time });
                        else
                            run.EndTime = picture.Time;
                    }
                }
                else if (Type == enumQueryType.QueryType_AppData)
                {
                    foreach (AppDataRecord record in archive.Records)
                        if (record.Time >= From && record.Time <= To && record.Matches(vParam as object[,]))
                            found.Add(new QueryHit { StartTime = record.Start, EndTime = record.End, Fields = record.Fields });
                }
                status = Type == enumQueryType.QueryType_Undefined ? enumQueryStatus.Query_Error : enumQueryStatus.Query_Completed;
                hits = found.Count == 0 ? null : found.ToArray<object>();
            }
        }

        public enumQueryStatus GetStatus(out uint ItemCount, out uint Progress)
        {
            lock (Device.Sync)
            {
                ItemCount = (uint)(hits == null ? 0 : hits.Length);
                Progress = 100;
                return status;
            }
        }

        public void Cancel()
        {
        }

        public void GetHits(out object vHits)
        {
            lock (Device.Sync)
                vHits = hits;
        }
    }

    internal class QueryHit : IQueryHit
    {
        public ulong StartTime { get; set; }
        public ulong EndTime { get; set; }
        public object Fields { get; set; }
    }

    internal class Authentify : IAuthentify
    {
        private readonly ArchiveData archive;
        private enumAuthState state = enumAuthState.Auth_NotPresent;
        private uint progress;
        private Rec manipulated;

        internal Authentify(ArchiveData archive)
        {
            this.archive = archive;
        }

        public void Execute(ulong From, ulong To)
        {
            lock (Device.Sync)
            {
                List<Rec> range = archive.All().Where(r => r.Time >= From && r.Time <= To).OrderBy(r => r.Time).ToList();
                manipulated = range.FirstOrDefault(r => r.Manipulated);
                state = range.Count == 0 ? enumAuthState.Auth_NotPresent : manipulated != null ? enumAuthState.Auth_Manipulated : enumAuthState.Auth_Authentic;
                progress = 100;
            }
        }

        public enumAuthState GetStatus(out uint Progress)
        {
            Progress = progress;
            return state;
        }

        public void Cancel()
        {
        }

        public void GetManipulated(out enumRecType RecordType, out ulong Counter, out ulong TimeStamp)
        {
            RecordType = manipulated == null ? enumRecType.Record_Undefined : manipulated.Kind;
            Counter = TimeStamp = manipulated == null ? 0 : manipulated.Time;
        }
    }

    internal abstract class RangeTask
    {
        protected readonly ArchiveData archive;
        protected uint progress;

        protected RangeTask(ArchiveData archive)
        {
            this.archive = archive;
        }

        public bool GetStatus(out uint Progress)
        {
            Progress = progress;
            return true;
        }

        public void Cancel()
        {
        }
    }

    /// <summary>
    /// Removes the records in the range from all three streams; protected records stay.
    /// </summary>
    internal class DeleteRange : RangeTask, IDeleteRange
    {
        internal DeleteRange(ArchiveData archive) : base(archive) { }

        public void Execute(ulong From, ulong To)
        {
            lock (Device.Sync)
            {
                foreach (List<Rec> list in new[] { archive.Pictures, archive.Samples, archive.Records })
                    list.RemoveAll(r => r.Time >= From && r.Time <= To && !r.Protected);
                progress = 100;
            }
        }
    }

    internal class ProtectRange : RangeTask, IProtectRange2
    {
        internal ProtectRange(ArchiveData archive) : base(archive) { }

        public void Execute(ulong From, ulong To)
        {
            Execute2(From, To, true);
        }

        public void Execute2(ulong From, ulong To, bool Protect)
        {
            lock (Device.Sync)
            {
                foreach (Rec r in archive.All().Where(r => r.Time >= From && r.Time <= To))
                    r.Protected = Protect;
                progress = 100;
            }
        }
    }

    /// <summary>
    /// A recorded record; Bytes is what it takes on disk.
    /// </summary>
    internal abstract class Rec
    {
        internal ulong Time;
        internal bool Protected, Manipulated;

        internal abstract int Bytes { get; }
        internal abstract enumRecType Kind { get; }

        internal virtual bool Is(enumEventType e)
        {
            return e == enumEventType.Event_Undefined || (e == enumEventType.Event_Protected && Protected);
        }

        // TimelineItem flags: 8 protected.
        internal virtual int Timeline()
        {
            return Protected ? 8 : 0;
        }

        internal Rec At(ulong time)
        {
            var copy = (Rec)MemberwiseClone();
            copy.Time = time;
            return copy;
        }
    }

    /// <summary>
    /// A picture; its detector cells (one byte per cell, row by row) are its own IMdInfoVistar.
    /// </summary>
    internal class PictureRecord : Rec, JobServerLib.IPictureRecord, IMdInfoVistar
    {
        internal byte[] Frame, Cells;
        internal bool Key;
        internal enumEventType Event;

        public tVideoComprAlg EncodingMethod { get; set; }
        public short FrameNumber { get; set; }
        public int DimX { get; set; }
        public int DimY { get; set; }
        public ulong TimeStamp { get { return Time; } }
        public int FrameSize { get { return Frame.Length; } }
        public object MdInformation { get { return Cells.Length == 0 ? null : this; } }
        public int Size { get { return Cells.Length; } }
        internal override int Bytes { get { return Frame.Length + Cells.Length; } }
        internal override enumRecType Kind { get { return enumRecType.Record_Video; } }

        public void CopyFrame(ref byte pDestination)
        {
            Device.Copy(Frame, ref pDestination);
        }

        public void CopyDetectorCells(ref byte pDestination)
        {
            Device.Copy(Cells, ref pDestination);
        }

        internal bool Moves(short[,] search)
        {
            for (int y = 0; y < search.GetLength(0); y++)
                for (int x = 0; x < search.GetLength(1); x++)
                    if (search[y, x] != 0 && x < DimX && y * DimX + x < Cells.Length && Cells[y * DimX + x] != 0)
                        return true;
            return false;
        }

        internal override bool Is(enumEventType e)
        {
            return base.Is(e) || e == Event || (e == enumEventType.Event_Motion && Cells.Any(c => c != 0));
        }

        // TimelineItem flags: 1 video, 16 alarm, 64 motion, 128 continuous, 512 video loss.
        internal override int Timeline()
        {
            return base.Timeline() | 1 | (Is(enumEventType.Event_Trigger) ? 16 : 0) | (Is(enumEventType.Event_Motion) ? 64 : 0)
                | (Is(enumEventType.Event_Continuous) ? 128 : 0) | (Is(enumEventType.Event_VideoLoss) ? 512 : 0);
        }
    }

    internal class AudioRecord : Rec, JobServerLib.IAudioRecord
    {
        internal byte[] Sample;

        public tAudioComprAlg EncodingMethod { get; set; }
        public tAudioSampleParams SampleParameters { get; set; }
        public ulong TimeStamp { get { return Time; } }
        public int SampleSize { get { return Sample.Length; } }
        internal override int Bytes { get { return Sample.Length; } }
        internal override enumRecType Kind { get { return enumRecType.Record_Audio; } }

        public void CopySample(ref byte pDestination)
        {
            Device.Copy(Sample, ref pDestination);
        }

        // TimelineItem flags: 2 audio.
        internal override int Timeline()
        {
            return base.Timeline() | 2;
        }
    }

    /// <summary>
    /// An app-data record; its alarm start and end are counters of the data archive, i.e. times.
    /// </summary>
    internal class AppDataRecord : Rec, IAppDataRecord
    {
        internal ulong Start, End;
        internal List<KeyValuePair<string, string>> FieldList;

        public int DeviceID { get; set; }
        public string RecName { get; set; }
        public ulong TimeStamp { get { return Time; } }
        internal override int Bytes { get { return FieldList.Sum(f => f.Key.Length + f.Value.Length); } }
        internal override enumRecType Kind { get { return enumRecType.Record_AppData; } }

        /// <summary>
        /// object[n, 2]: field name, value.
        /// </summary>
        public object Fields
        {
            get
            {
                var fields = new object[FieldList.Count, 2];
                for (int i = 0; i < FieldList.Count; i++)
                {
                    fields[i, 0] = FieldList[i].Key;
                    fields[i, 1] = FieldList[i].Value;
                }
                return fields;
            }
        }

        public void GetAlarmTime(out ulong pStartCounter, out ulong pEndCounter)
        {
            pStartCounter = Start;
            pEndCounter = End;
        }

        internal bool Matches(object[,] search)
        {
            for (int i = 0; search != null && i < search.GetLength(0); i++)
            {
                string name = search[i, 0] as string, value = search[i, 1] as string;
                if (name == null)
                    continue;
                if (!FieldList.Any(f => f.Key == name && (string.IsNullOrEmpty(value) || string.Equals(f.Value, value, StringComparison.OrdinalIgnoreCase))))
                    return false;
            }
            return true;
        }

        // TimelineItem flags: 4 app data.
        internal override int Timeline()
        {
            return base.Timeline() | 4;
        }
    }
}
