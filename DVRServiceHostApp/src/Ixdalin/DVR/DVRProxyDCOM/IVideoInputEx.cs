/*
 * Adds to the COM video input a managed ILiveVideoStream exposed as LiveStreamCache, plus the two
 * detector cell dimensions, X and Y, as integers.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;

    //----------------------------------------------------------------------------

    public interface IVideoInputEx : IVideoInput, Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice
    {
        ILiveVideoStream LiveStreamCache
        {
            get;
        }

        int DetectorCellsDimX
        {
            get;
        }

        int DetectorCellsDimY
        {
            get;
        }
    }
}
