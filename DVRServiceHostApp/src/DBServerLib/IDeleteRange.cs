/*
 * Deletion of a range from From to To, driven by three calls: Execute starts it, GetStatus polls
 * it and Cancel stops it.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("7B1E06CC-FDFD-4B8B-85FC-98051A2572CF")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IDeleteRange
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void Execute([global::System.Runtime.InteropServices.InAttribute()] ulong From, [global::System.Runtime.InteropServices.InAttribute()] ulong To);
        
        /// <summary>
        /// Returns a bool rather than a status enum. Progress comes back in a separate uint out
        /// value.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        bool GetStatus(out uint Progress);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void Cancel();
    }
}
