/*
 * Declares a COM interface, identified by its GUID, whose one method returns token bytes as a byte
 * safe array for a given algorithm version.
 */
using Ixdalin.PelvaBex.Server;
using System;
using System.Runtime.InteropServices;

namespace ConnectionServerLib
{
    [ComImport]
    [Guid("6DD79665-DB15-47C6-9C77-3197A4F4B427")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISystemToken
    {
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)]
        byte[] CalculateToken([In] ushort nAlgorithmVersion);
    }
}
