/*
 * Wraps an archive so callers can find the nearest event of a given type after or before a
 * timestamp. Each method converts its arguments for the archive, asks it to move, then turns the
 * returned event id into a timestamp.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
    using DBServerLib;
    using System;

    internal class EventReader : IEventReader
    {
        private IArchiveBase archive;

        internal EventReader(IArchiveBase archive)
        {
            this.archive = archive;
        }

        public bool GetNextEvent(EventType EventType, DateTime referenceTimestamp, out DateTime resultTimestamp)
        {
            ulong eventId;
            enumMoveResult result = this.archive.GetNextEvent(Converter.Convert(referenceTimestamp), Converter.Convert(EventType), out eventId);
            // The timestamp is looked up whatever the move result is, so only a true return says
            // resultTimestamp belongs to a found event.
            resultTimestamp = Converter.Convert(this.archive.GetTimeStamp(eventId));
            return (result == enumMoveResult.MoveResult_OK);
        }

        public bool GetPreviousEvent(EventType EventType, DateTime referenceTimestamp, out DateTime resultTimestamp)
        {
            ulong eventId;
            enumMoveResult result = this.archive.GetPreviousEvent(Converter.Convert(referenceTimestamp), Converter.Convert(EventType), out eventId);
            resultTimestamp = Converter.Convert(this.archive.GetTimeStamp(eventId));
            return (result == enumMoveResult.MoveResult_OK);
        }
    }
}
