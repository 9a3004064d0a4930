/*
 * Managed live audio feed with the same Subscribe and KeyItemsOnly flags as the COM ILiveStream,
 * delivering data through LiveAudioStreamEvent; ComVisible(false) keeps it off COM.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using System;

    //----------------------------------------------------------------------------

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ILiveAudioStream
    {
        bool KeyItemsOnly { get; set; }

        event EventHandler<LiveAudioStreamEventArgs> LiveAudioStreamEvent;

        bool Subscribe { get; set; }
    }

    //----------------------------------------------------------------------------
}
