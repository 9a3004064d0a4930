/*
 * Video archive cursor. It inherits IArchiveBase and redeclares GetTimeStamp, GetNextEvent and
 * GetPreviousEvent with the same signatures and dispatch IDs 9, 10 and 11.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("37CB75A6-98AA-4884-B58F-9EFE1775FF8F")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IVideoArchive : DBServerLib.IArchiveBase
    {
        /// <summary>
        /// Hides the inherited member of the same name. A call through an IVideoArchive reference
        /// binds here, while a call through an IArchiveBase reference binds to the base
        /// declaration.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        ulong GetTimeStamp([global::System.Runtime.InteropServices.InAttribute()] ulong TimeCounter);
        
        /// <summary>
        /// Searches from a time stamp for the next record of the given enumEventType. The counter
        /// of that record is returned in NewCounter.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        DBServerLib.enumMoveResult GetNextEvent([global::System.Runtime.InteropServices.InAttribute()] ulong CurrTimeStamp, [global::System.Runtime.InteropServices.InAttribute()] DBServerLib.enumEventType Event, out ulong NewCounter);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        DBServerLib.enumMoveResult GetPreviousEvent([global::System.Runtime.InteropServices.InAttribute()] ulong CurrTimeStamp, [global::System.Runtime.InteropServices.InAttribute()] DBServerLib.enumEventType Event, out ulong NewCounter);
    }
}
