/*
 * Adapts one database-server archive to the proxy's archive interface. Each operation asks the
 * wrapped DBServerLib archive for a specific sub-interface (query, delete, protect, authentify,
 * video, audio or data archive) and wraps it in a proxy object; when the server offers no such
 * interface, the method returns null. Range operations start the server task immediately and hand
 * back a wrapper for tracking it. The video input must be assigned through VideoInput before
 * motion queries or video cursors are created, since both receive it at creation time.
 */
using System;
using DBServerLib;
using Ixdalin.VideoSDKs.DVR.DVRProxy;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using Interop.DVRProxyInterfaces;
using EventType = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.EventType;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.DVR.DVRProxyDCOM 
{
    internal class Archive : IArchiveEx
    {
        /// <summary>
        /// id is exposed as Id and archiveId as ArchiveId; both, together with name, are set once
        /// in the constructor.
        /// </summary>
        private Guid id;
        private int archiveId;
        private string name;
        /// <summary>
        /// Most operations go through this server object. CreateAppDataQuery, CreateMotionQuery and
        /// the time-zone query check it for null; the others call it directly.
        /// </summary>
        private DBServerLib.IArchive archive;
        /// <summary>
        /// Null until the VideoInput setter runs; it is passed on to MotionQuery and VideoPlayback.
        /// </summary>
        private VideoInput videoInput;

        internal Archive(Guid id, int archiveId, string name, DBServerLib.IArchive archive)
        {
            this.id = id;
            this.archiveId = archiveId;
            this.name = name;
            this.archive = archive;
        }

        // ----------- Members of IArchive -------------------------

        public Guid Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public bool ArchiveCursorSupportsDataStreams(ArchiveDataStreams dataStreams)
        {
            // Answers true exactly for the three streams CreateArchiveCursor can build, so both
            // switches must be kept in step when a stream type is added.
            switch (dataStreams)
            {
                case ArchiveDataStreams.ArchiveDataStreams_Audio:
                case ArchiveDataStreams.ArchiveDataStreams_Video:
                case ArchiveDataStreams.ArchiveDataStreams_AppData:
                    return true;
                default:
                    return false;
            }
        }

        public IAuthentifyTask AuthentifyRange(DateTime from, DateTime to)
        {
            // Execute is called before the wrapper is returned, so the task is already running on
            // the server when the caller gets it.
            DBServerLib.IAuthentify authentifyRange = archive.GetAuthentify();
            if (authentifyRange != null)
            {
                authentifyRange.Execute(Converter.Convert(from), Converter.Convert(to));
                return new AuthentifyRange(authentifyRange);
            }
            return null;
        }

        public Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.ITask DeleteRange(DateTime from, DateTime to)
        {
            // Same pattern as AuthentifyRange: a null sub-object from the server gives null here.
            DBServerLib.IDeleteRange deleteRange = archive.GetDeleteRange();
            if (deleteRange != null)
            {
                deleteRange.Execute(Converter.Convert(from), Converter.Convert(to));
                return new DeleteRange(deleteRange);
            }
            return null;
        }

        public Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.ITask ProtectRange(DateTime from, DateTime to, bool protect)
        {
            // Only archives whose protect-range object implements IProtectRange2 support the
            // protect flag; any other object makes this return null.
            DBServerLib.IProtectRange2 protectRange = archive.GetProtectRange() as DBServerLib.IProtectRange2;
            if (protectRange != null)
            {
                protectRange.Execute2(Converter.Convert(from), Converter.Convert(to), protect);
                return new ProtectRange(protectRange);
            }
            return null;
        }

        public IArchiveCursor CreateArchiveCursor(ArchiveDataStreams dataStreams)
        {
            // Unlisted stream values fall through to null, matching the false answer of
            // ArchiveCursorSupportsDataStreams.
            switch (dataStreams)
            {
                case ArchiveDataStreams.ArchiveDataStreams_Audio:
                    return CreateAudioCursor();
                case ArchiveDataStreams.ArchiveDataStreams_Video:
                    return CreateVideoCursor();
                case ArchiveDataStreams.ArchiveDataStreams_AppData:
                    return CreateAppDataCursor();
            }
            return null;
        }

        public IEventReader GetEventReader()
        {
            // The event reader is built on the video archive, so an archive without video yields
            // no reader.
            DBServerLib.IVideoArchive videoArchive = archive.GetVideoArchive();
            if (videoArchive != null)
            {
                return new EventReader(videoArchive);
            }
            return null;
        }

        public IAppDataQuery CreateAppDataQuery()
        {
            if (archive == null) { return null; }        
            // Server exceptions are logged as warnings and turned into a null result, so callers
            // see the same outcome as for an archive without query support.
            try
            {
                DBServerLib.IQuery query = archive.GetQuery();
                if (query != null)
                {
                    return new AppDataQuery(query);
                }
                return null;
            }
            catch (Exception ex)
            {
                Logger.Instance.WarnFormat("Exception in CreateAppDataQuery(...) {0}", ex);
            }
            return null;
        }

        public IMotionQuery CreateMotionQuery()
        {
            if (archive == null) { return null; }        
            try
            {
                DBServerLib.IQuery query = archive.GetQuery();
                if (query != null)
                {
                    // videoInput is passed as it stands, and is null if the setter has not run
                    // yet.
                    return new MotionQuery(videoInput, query);
                }
                return null;
            }
            catch (Exception ex)
            {
                Logger.Instance.WarnFormat("Exception in CreateMotionQuery(...) {0}", ex);
            }
            return null;
        }

        /// <summary>
        /// Overload for the playback interface; converts the server's timeline items into playback
        /// TimelineItem objects via Converter.
        /// </summary>
        public Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TimelineItem[] GetTimeLineInfo(DateTime from, Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.Granularity granularity, int ItemCount)
        {
            // ItemCount is narrowed to ushort for the server call, so only values 0 to 65535
            // arrive unchanged.
            return Converter.ConvertTimeline<Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TimelineItem>(archive.GetTimeline(Converter.Convert(from), Converter.Convert(granularity), (ushort)ItemCount));
        }

        public bool IsUserAuthorizedFor(RestrictedOperation operation)
        {
            // No check is made; every restricted operation is reported as allowed.
            return true;
        }

        /// <summary>
        /// In the SDK 3.10 the app had to fill date/time ranges for (auto) calibration (but these days seem to have an 
        /// exceptably low precison). The problem is, that a) this information is not sufficient (and needed 
        /// substantial efford on the app to make sense out of it, and b) it is inpreceise (small value for datetime 
        /// precision is provided).
        /// These days the method ArchiveCursorSupportsDataStreams takes the very same information. Whether to use 
        /// calibration or not is now decided on the app level. This data structure is, however, a pretty suitable 
        /// way to transport DevBufferPartitionInfo.m_timeZoneInfo to the SDK. 
        /// </summary>
        /// <returns>
        /// The uint's return value (also output by dwLastError) indicates if
        /// a non-sense was found and, if so, what it was.
        /// DWERR_DVSDK_SUCCESS if no sense was found or the archive type seemed to be DDR
        /// DWERROR_ARCH_TIME_ZONE_INFO_MISSING if the data is not available
        /// DWERROR_ARCH_INVALID_TIME_ZONE_INFO if data was delivered but is senseless and
        /// DWERROR_ARCH_INTERNAL_ERROR if something internally went wrong
        /// </returns>
        /// <remarks>
        /// This structure is different from the DBSEverLib's one, but field-wise identical.
        /// Note that a number of fields
        /// are provided - and all of these fields and also the
        /// returned value must always be used at the same time.
        /// </remarks>
        public uint GetLastValidWin32TimeZoneInformation(out int bias,
                                                         out string standardName,
                                                         out Interop.DVRProxyInterfaces._SYSTEMTIME standardDate,
                                                         out int standardBias,
                                                         out string daylightName,
                                                         out Interop.DVRProxyInterfaces._SYSTEMTIME daylightDate,
                                                         out int daylightBias)
        {
            // Defaults are assigned first because out parameters must be set on every path,
            // including the early return and the catch.
            bias = 0;
            standardName = "<unknown>";
            standardDate = new Interop.DVRProxyInterfaces._SYSTEMTIME();
            standardBias = 0;
            daylightName = "<unknown>";
            daylightDate = new Interop.DVRProxyInterfaces._SYSTEMTIME();
            daylightBias = 0;

            // A missing server archive gives 0, with the defaults already set above.
            if (archive == null)
            {
                return 0;
            }

            // res stays 0 when the archive lacks IArchive2 or the call throws; only a completed
            // server call changes it.
            uint res = 0;
            try
            {
                DBServerLib.enumArchiveType archiveType;
                DBServerLib._SYSTEMTIME standardDate_;
                DBServerLib._SYSTEMTIME daylightDate_;
                standardDate_ = new DBServerLib._SYSTEMTIME();
                daylightDate_ = new DBServerLib._SYSTEMTIME();
                DBServerLib.IArchive2 archive2 = archive as DBServerLib.IArchive2;
                if (archive2 != null)
                {
                    // bias, the two names and both biases go straight to the caller's out
                    // parameters, overwriting the defaults.
                    res = archive2.GetLastValidTimeZoneInformation(out bias, out standardName, out standardDate_, out standardBias, out daylightName, out daylightDate_, out daylightBias, out archiveType);
                }
                // The SYSTEMTIME values are copied member by member because the server library and
                // the proxy interfaces declare separate struct types. Without IArchive2, the
                // zeroed server structs are copied.
                standardDate.wYear = standardDate_.wYear;
                standardDate.wMonth = standardDate_.wMonth;
                standardDate.wDayOfWeek = standardDate_.wDayOfWeek;
                standardDate.wDay = standardDate_.wDay;
                standardDate.wHour = standardDate_.wHour;
                standardDate.wMinute = standardDate_.wMinute;
                standardDate.wSecond = standardDate_.wSecond;
                standardDate.wMilliseconds = standardDate_.wMilliseconds;
                daylightDate.wYear = daylightDate_.wYear;
                daylightDate.wMonth = daylightDate_.wMonth;
                daylightDate.wDayOfWeek = daylightDate_.wDayOfWeek;
                daylightDate.wDay = daylightDate_.wDay;
                daylightDate.wHour = daylightDate_.wHour;
                daylightDate.wMinute = daylightDate_.wMinute;
                daylightDate.wSecond = daylightDate_.wSecond;
                daylightDate.wMilliseconds = daylightDate_.wMilliseconds;
            }
            catch (Exception ex)
            {
                // Exceptions are logged as warnings and not rethrown.
                Logger.Instance.WarnFormat("Exception in GetLastValidWin32TimeZoneInformation(...) {0}", ex);
            }
            return res;
        }

        // ------ Internals -----------------

        internal VideoInput VideoInput { get { return videoInput; } set { videoInput = value; } } // required only to determine if a certain platform feature is supported or not

        private IArchiveCursor CreateVideoCursor()
        {
            DBServerLib.IVideoArchive2 videoArchive2 = archive.GetVideoArchive() as DBServerLib.IVideoArchive2;
            if (videoArchive2 != null)
            {
                // Requires the IVideoArchive2 interface; a video archive offering only
                // IVideoArchive gives no cursor.
                return new VideoPlayback(videoInput, videoArchive2);
            }
            return null;
        }

        private IArchiveCursor CreateAudioCursor()
        {
            DBServerLib.IAudioArchive audioArchive = archive.GetAudioArchive();
            if (audioArchive != null)
            {
                return new AudioPlayback(audioArchive);
            }
            return null;
        }

        private IArchiveCursor CreateAppDataCursor()
        {
            DBServerLib.IDataArchive dataArchive = archive.GetDataArchive();
            if (dataArchive != null)
            {
                return new AppDataPlayback(dataArchive);
            }
            return null;
        }

        public Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.TimelineItem[] GetTimeLineInfo(DateTime from, Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.Granularity granularity, int itemCount)
        {
            // Same as the playback overload but converting to the service data-contract timeline;
            // the same ushort limit applies to itemCount.
            return Converter.ConvertTimeline<Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.TimelineItem>(archive.GetTimeline(Converter.Convert(from), Converter.Convert(granularity), (ushort)itemCount));
        }

        public bool GetNextEvent(EventType eventType, DateTime referenceTimestamp, out DateTime resultTimestamp)
        {
            // Set first so the out value is defined on the early return when the archive has no
            // video.
            resultTimestamp = DateTime.MinValue;
            // GetVideoArchive is called on every search; no reference is kept in this class.
            DBServerLib.IVideoArchive videoArchive = archive.GetVideoArchive();
            if (videoArchive == null)
            {
                return false;
            }
            ulong eventIndex;
            enumMoveResult result = videoArchive.GetNextEvent(Converter.Convert(referenceTimestamp), Converter.Convert(eventType), out eventIndex);
            // The timestamp is looked up from eventIndex whatever the move result was; only the
            // return value says whether the move succeeded.
            ulong timeStamp = videoArchive.GetTimeStamp(eventIndex);
            resultTimestamp = Converter.Convert(timeStamp);
            return result == enumMoveResult.MoveResult_OK;
        }

        public bool GetPreviousEvent(EventType eventType, DateTime referenceTimestamp, out DateTime resultTimestamp)
        {
            resultTimestamp = DateTime.MinValue;
            DBServerLib.IVideoArchive videoArchive = archive.GetVideoArchive();
            if (videoArchive == null)
            {
                return false;
            }
            ulong eventIndex;
            enumMoveResult result = videoArchive.GetPreviousEvent(Converter.Convert(referenceTimestamp), Converter.Convert(eventType), out eventIndex);
            // Mirrors GetNextEvent, searching backwards from referenceTimestamp.
            ulong timeStamp = videoArchive.GetTimeStamp(eventIndex);
            resultTimestamp = Converter.Convert(timeStamp);
            return result == enumMoveResult.MoveResult_OK;
        }

        /// <summary>
        /// Numeric archive id given at construction, separate from the Guid in Id.
        /// </summary>
        public int ArchiveId { get { return archiveId; } }
    }
}
