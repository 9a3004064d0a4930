/*
 * Archive kinds returned by IArchive2. The values run from 0 to 2 in the order they are declared.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("a88240d8-fcdd-4859-af92-f4af3a85f311", "DBServerLib.enumArchiveType")]
    public enum enumArchiveType
    {
        DataArchive,
        BackupArchive,
        ArchiveWithoutCamera,
    }
}
