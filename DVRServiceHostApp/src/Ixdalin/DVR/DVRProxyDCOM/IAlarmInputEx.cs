/*
 * Adds a current AlarmInputInfo2 value and a change event with SubDeviceChangedEventArgs to the
 * extended sub-device contract; ComVisible(false) keeps it out of COM exposure.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
    using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
    using System;

    //----------------------------------------------------------------------------

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IAlarmInputEx : ISubDeviceEx, ISubDevice
    {
        AlarmInputInfo2 AlarmInputInfo2
        {
            get;
        }

        event EventHandler<SubDeviceChangedEventArgs> AlarmInputInfo2Changed;
    }
}
