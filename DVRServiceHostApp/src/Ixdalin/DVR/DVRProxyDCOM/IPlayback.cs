/*
 * Generic cursor over items of type T: each Move method returns an array, ItemCount and
 * KeyItemsOnly are settable, and the first and last timestamps come back as bool plus out value.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
    using System;

    //----------------------------------------------------------------------------

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IPlayback<T>
    {
        int ItemCount { get; set; }

        bool GetFirstTimeStamp(out DateTime timeStamp);

        bool GetLastTimeStamp(out DateTime timeStamp);

        bool KeyItemsOnly { get; set; }

        T[] MoveFirst();

        T[] MoveLast();

        T[] MoveNext();

        T[] MovePrevious();

        T[] MoveTo(DateTime timeStamp);
    }
}
