/*
 * Range authentication driven by four calls. Execute starts a check over From to To, GetStatus
 * reports the state and progress, and Cancel stops the check. GetManipulated returns the record
 * type, counter and time stamp of a manipulated record.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("639A8927-7C63-49EA-88C4-95658769278A")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IAuthentify
    {
        
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void Execute([global::System.Runtime.InteropServices.InAttribute()] ulong From, [global::System.Runtime.InteropServices.InAttribute()] ulong To);
        
        /// <summary>
        /// Progress comes back as an out value beside the enumAuthState, so a single poll reads
        /// both.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        DBServerLib.enumAuthState GetStatus(out uint Progress);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void Cancel();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        void GetManipulated(out DBServerLib.enumRecType RecordType, out ulong Counter, out ulong TimeStamp);
    }
}
