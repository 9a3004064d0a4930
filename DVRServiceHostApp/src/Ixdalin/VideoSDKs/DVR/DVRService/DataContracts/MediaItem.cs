/*
 * Base for media data: raw bytes, a key-item flag and a time stamp. ImageItem and AudioItem are
 * the only listed subtypes, and a new subtype must be added here or the serializer rejects it.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    [KnownType(typeof(ImageItem))]
    [KnownType(typeof(AudioItem))]
    public class MediaItem
    {
        byte[] data;
        bool isKeyItem;
        DateTime timeStamp;

        [DataMember]
        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        [DataMember]
        public bool IsKeyItem
        {
            get { return isKeyItem; }
            set { isKeyItem = value; }
        }

        [DataMember]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }
    }
}
