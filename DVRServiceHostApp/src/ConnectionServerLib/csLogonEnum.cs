/*
 * Logon outcome codes. The members take the values 0, 1 and 2 in the order they are declared, so
 * csLogonFailed4Eyes is 2.
 */
namespace ConnectionServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("ed66ecbb-30e4-4f9f-9120-054e13a8da3f", "ConnectionServerLib.csLogonEnum")]
    public enum csLogonEnum
    {
        csLogonSucceeded,
        csLogonFailed,
        csLogonFailed4Eyes,
    }
}
