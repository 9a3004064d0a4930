/*
 * Query kinds passed to IQuery.Execute. QueryType_Undefined is 0 and QueryType_AppData is 2.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("a88240d8-fcdd-4859-af92-f4af3a85f311", "DBServerLib.enumQueryType")]
    public enum enumQueryType
    {
        QueryType_Undefined,
        QueryType_Motion,
        QueryType_AppData,
    }
}
