/*
 * Extends the playback archive with a numeric id, a timeline of itemCount entries from a start
 * time at a chosen granularity, and forward and backward event seeking from a reference timestamp,
 * each seek returning bool plus an out timestamp.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
    using System;

    //----------------------------------------------------------------------------

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IArchiveEx : Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IArchive
    {
        TimelineItem[] GetTimeLineInfo(DateTime from, Granularity granularity, int itemCount);

        bool GetNextEvent(EventType eventType, DateTime referenceTimestamp, out DateTime resultTimestamp);

        bool GetPreviousEvent(EventType eventType, DateTime referenceTimestamp, out DateTime resultTimestamp);

        int ArchiveId
        {
            get;
        }
    }
}
