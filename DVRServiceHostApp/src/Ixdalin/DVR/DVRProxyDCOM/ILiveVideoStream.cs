/*
 * Video counterpart of ILiveAudioStream: Subscribe and KeyItemsOnly flags plus an event carrying
 * LiveVideoStreamEventArgs.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using System;

    //----------------------------------------------------------------------------

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ILiveVideoStream
    {
        bool KeyItemsOnly { get; set; }

        event EventHandler<LiveVideoStreamEventArgs> LiveVideoStreamEvent;

        bool Subscribe { get; set; }
    }
}
