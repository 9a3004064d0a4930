/*
 * Adds to the COM audio input contract one managed ILiveAudioStream, exposed as
 * SingletonLiveStream.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;

    //----------------------------------------------------------------------------

    public interface IAudioInputEx : IAudioInput, ISubDevice
    {
        ILiveAudioStream SingletonLiveStream
        {
            get;
        }
    }
}
