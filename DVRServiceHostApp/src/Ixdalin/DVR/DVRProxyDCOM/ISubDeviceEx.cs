/*
 * Adds a SubDeviceInfo snapshot and a SubDeviceChanged event to the COM sub-device contract, for
 * managed callers only since ComVisible(false) hides it from COM.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
    using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
    using System;

    //----------------------------------------------------------------------------

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ISubDeviceEx : ISubDevice
    {
        SubDeviceInfo SubDeviceInfo
        {
            get;
        }

        event EventHandler<SubDeviceChangedEventArgs> SubDeviceChanged;
    }
}
