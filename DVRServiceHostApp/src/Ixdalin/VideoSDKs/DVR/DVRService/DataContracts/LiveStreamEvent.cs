/*
 * Delivers media items for one sub-device. The array may mix ImageItem and AudioItem, since
 * MediaItem lists both as known types, and it is null until set.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class LiveStreamEvent
    {
        Guid subDeviceId;
        MediaItem[] mediaItems;

        [DataMember]
        public Guid SubDeviceId
        {
            get { return subDeviceId; }
            set { subDeviceId = value; }
        }

        [DataMember]
        public MediaItem[] MediaItems
        {
            get { return mediaItems; }
            set { mediaItems = value; }
        }
    }
}
