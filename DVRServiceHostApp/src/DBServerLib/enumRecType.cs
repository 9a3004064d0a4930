/*
 * Record types returned by IAuthentify.GetManipulated, numbered 0 to 4 in declaration order.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("a88240d8-fcdd-4859-af92-f4af3a85f311", "DBServerLib.enumRecType")]
    public enum enumRecType
    {
        Record_Undefined,
        Record_Video,
        Record_Audio,
        Record_AppData,
        Record_Alarms,
    }
}
