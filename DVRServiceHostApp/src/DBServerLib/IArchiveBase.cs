/*
 * Cursor contract shared by the video, audio and data archives. The Move methods position on a
 * record and return its items as a VARIANT. The counter methods translate between counters and
 * time stamps without returning any data. Every member except GetTimeStamp returns an
 * enumMoveResult, and callers check that value to detect an empty archive, either end, a missing
 * entry or an error.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("0CADD8AC-0B2A-41E9-9A46-F02FA0C08C06")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IArchiveBase
    {
        /// <summary>
        /// Positions by time counter, not by time stamp. GetTimeCounter converts a time stamp into
        /// the counter this method expects.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        DBServerLib.enumMoveResult MoveTo([global::System.Runtime.InteropServices.InAttribute()] ulong TimeCounter, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object vItems);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        DBServerLib.enumMoveResult MoveFirst([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object vItems);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        DBServerLib.enumMoveResult MoveLast([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object vItems);
        
        /// <summary>
        /// MoveNext takes no position argument, so it steps from wherever the previous Move call on
        /// this same object left the cursor.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        DBServerLib.enumMoveResult MoveNext([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object vItems);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        DBServerLib.enumMoveResult MovePrevious([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object vItems);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        DBServerLib.enumMoveResult GetFirstTimeCounter(out ulong TimeCounter);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        DBServerLib.enumMoveResult GetLastTimeCounter(out ulong TimeCounter);
        
        /// <summary>
        /// Returns the counter at TimeStamp plus its previous and next neighbours in a single call,
        /// so a caller can step from an arbitrary time.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        DBServerLib.enumMoveResult GetTimeCounter([global::System.Runtime.InteropServices.InAttribute()] ulong TimeStamp, out ulong CurrTimeCounter, out ulong PrevTimeCounter, out ulong NextTimeCounter);
        
        /// <summary>
        /// Returns the time stamp directly, with no enumMoveResult, so this call has no result code
        /// to report a bad counter.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        ulong GetTimeStamp([global::System.Runtime.InteropServices.InAttribute()] ulong TimeCounter);
        
        /// <summary>
        /// Searches from a time stamp, not a counter. The counter it writes to NewCounter is the
        /// kind of value that MoveTo accepts.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        DBServerLib.enumMoveResult GetNextEvent([global::System.Runtime.InteropServices.InAttribute()] ulong CurrTimeStamp, [global::System.Runtime.InteropServices.InAttribute()] DBServerLib.enumEventType Event, out ulong NewCounter);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        DBServerLib.enumMoveResult GetPreviousEvent([global::System.Runtime.InteropServices.InAttribute()] ulong CurrTimeStamp, [global::System.Runtime.InteropServices.InAttribute()] DBServerLib.enumEventType Event, out ulong NewCounter);
    }
}
