/*
 * Entry point to one archive. Each getter returns a separate COM interface: one for video records,
 * one for audio, one for data, one for queries, and one each for the authenticate, delete and
 * protect range operations. GetTimeline returns a VARIANT summary instead. A caller gets the
 * interface it needs here and then works through that interface alone.
 */
namespace DBServerLib
{
    /// <summary>
    /// TypeIdentifier together with ComImport lets the runtime treat this interface as equivalent
    /// to any other declaration that has the same Guid. The Guid therefore must not change.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("834045F0-37A3-4F0C-9968-C17270044F1B")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IArchive
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        IVideoArchive GetVideoArchive();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        IAudioArchive GetAudioArchive();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        IDataArchive GetDataArchive();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        IQuery GetQuery();
        
        /// <summary>
        /// ItemCount is a ushort, so one call can ask for at most 65535 items. The result arrives
        /// as a VARIANT marshalled to object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        object GetTimeline([global::System.Runtime.InteropServices.InAttribute()] ulong TimeCursor, [global::System.Runtime.InteropServices.InAttribute()] DBServerLib.enumTimelineResolution Resolution, [global::System.Runtime.InteropServices.InAttribute()] ushort ItemCount);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        IAuthentify GetAuthentify();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        IDeleteRange GetDeleteRange();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(12)]
        IProtectRange GetProtectRange();
    }
}
