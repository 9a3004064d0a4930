/*
 * Status returned by IQuery.GetStatus. Query_Completed is 0 and Query_Error is 3.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("a88240d8-fcdd-4859-af92-f4af3a85f311", "DBServerLib.enumQueryStatus")]
    public enum enumQueryStatus
    {
        Query_Completed,
        Query_Pending,
        Query_Canceled,
        Query_Error,
    }
}
