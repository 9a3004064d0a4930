/*
 * Two-value audio status enum, with implicit values OK = 0 and Error = 1, tagged with a fixed
 * GUID.
 */
using System;
using System.Runtime.InteropServices;

namespace JobServerLib
{
    [Guid("7041CD5E-6949-449a-88C2-D22E548D26E7")]
    public enum enumAudioStatus
    {
        AudioStatus_OK,
        AudioStatus_Error
    }
}
