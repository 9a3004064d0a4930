/*
 * States returned by IAuthentify.GetStatus. The values run from 0 to 5 in declaration order, so
 * reordering the members changes what they mean.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("a88240d8-fcdd-4859-af92-f4af3a85f311", "DBServerLib.enumAuthState")]
    public enum enumAuthState
    {
        Auth_NotPresent,
        Auth_Authentic,
        Auth_Manipulated,
        Auth_Pending,
        Auth_Canceled,
        Auth_Error,
    }
}
