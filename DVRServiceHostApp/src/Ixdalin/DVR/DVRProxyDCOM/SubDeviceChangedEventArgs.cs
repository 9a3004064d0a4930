/*
 * Carries the sub device info current when a change was reported; Relay passes its freshly
 * converted info here.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
    using System;

    public class SubDeviceChangedEventArgs : EventArgs
    {
        private SubDeviceInfo subDeviceInfo;

        public SubDeviceChangedEventArgs(SubDeviceInfo subDeviceInfo)
        {
            this.subDeviceInfo = subDeviceInfo;
        }

        public SubDeviceInfo SubDeviceInfo
        {
            get
            {
                return this.subDeviceInfo;
            }
        }
    }
}
