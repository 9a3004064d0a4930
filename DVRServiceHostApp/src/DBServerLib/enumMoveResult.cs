/*
 * Outcome of the IArchiveBase moves and lookups. MoveResult_OK is 0, and the other values run from
 * 1 to 5.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("a88240d8-fcdd-4859-af92-f4af3a85f311", "DBServerLib.enumMoveResult")]
    public enum enumMoveResult
    {
        MoveResult_OK,
        MoveResult_ArchiveEmpty,
        MoveResult_BeginOfArchive,
        MoveResult_EndOfArchive,
        MoveResult_NotFound,
        MoveResult_Error,
    }
}
