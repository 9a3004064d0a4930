/*
 * Playback options made of an item count and a key-items-only flag. ItemCount is a plain int with
 * no range check.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class PlaybackSettings
    {
        int itemCount;
        bool keyItemsOnly;

        [DataMember]
        public int ItemCount
        {
            get { return itemCount; }
            set { itemCount = value; }
        }

        [DataMember]
        public bool KeyItemsOnly
        {
            get { return keyItemsOnly; }
            set { keyItemsOnly = value; }
        }
    }
}
