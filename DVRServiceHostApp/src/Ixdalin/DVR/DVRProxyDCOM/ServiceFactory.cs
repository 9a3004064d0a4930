/*
 * Exposes the services of one sub device by interface id. The only service offered is the archive
 * of a video input, looked up in the proxy's archive manager by the sub device's id.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
    using System;

    internal class ServiceFactory : IServiceFactory
    {
        private SubDevice subDevice;

        internal ServiceFactory(SubDevice subDevice)
        {
            this.subDevice = subDevice;
        }

        public object GetService(Guid iid)
        {
            if (this.IsServiceSupported(iid))
            {
                // Every call links the found archive back to this sub device as its video input
                // before returning it.
                Archive archive = (Archive) this.subDevice.DVRProxy.ArchiveMgr[this.subDevice.Id];
                // A camera without an archive gives null.
                if (archive != null)
                    archive.VideoInput = (VideoInput) this.subDevice;
                return archive;
            }
            return null;
        }

        public bool IsServiceSupported(Guid iid)
        {
            return ((iid == GuidMgr.ToGuid(typeof(IArchive))) && (this.subDevice.DeviceType == SubDeviceType.SubDeviceType_VideoInput));
        }
    }
}
