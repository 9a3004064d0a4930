/*
 * Extends IProtectRange with status polling, cancellation and Execute2, which takes a protect
 * flag.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("0CC7ADA3-FDD6-4D4D-A1DB-0BF8916C8C95")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IProtectRange2 : DBServerLib.IProtectRange
    {
        
        /// <summary>
        /// Same shape as IDeleteRange.GetStatus: a bool result with progress as a uint out value.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        bool GetStatus(out uint Progress);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void Cancel();
        
        /// <summary>
        /// The Protect flag lets one method set protection on the range from From to To or clear
        /// it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void Execute2([global::System.Runtime.InteropServices.InAttribute()] ulong From, [global::System.Runtime.InteropServices.InAttribute()] ulong To, [global::System.Runtime.InteropServices.InAttribute()] bool Protect);
    }
}
