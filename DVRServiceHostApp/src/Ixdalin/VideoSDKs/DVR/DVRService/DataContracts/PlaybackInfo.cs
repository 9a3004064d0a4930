/*
 * Statistics for one playback store, identified by Guid and name: item count, per-media used
 * sizes, disk usage, protected size and average image size.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class PlaybackInfo
    {
        Guid id;
        string name;

        long itemCount;
        long usedSizeVideo;
        long usedSizeAudio;
        long usedSizeAppData;
        /// <summary>
        /// UsedDiskSpace is stored, not derived. Nothing here sums the video, audio and app data
        /// sizes into it.
        /// </summary>
        long usedDiskSpace;
        long protectedDataSize;
        /// <summary>
        /// Unlike the long totals, this is an int, capped at 2,147,483,647. An unchecked cast from
        /// a larger long wraps instead of failing: 3,000,000,000 becomes -1,294,967,296.
        /// </summary>
        int averageImageSize;
        
        [DataMember]
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public long ItemCount
        {
            get { return itemCount; }
            set { itemCount = value; }
        }

        [DataMember]
        public long UsedSizeVideo
        {
            get { return usedSizeVideo; }
            set { usedSizeVideo = value; }
        }

        [DataMember]
        public long UsedSizeAudio
        {
            get { return usedSizeAudio; }
            set { usedSizeAudio = value; }
        }

        [DataMember]
        public long UsedSizeAppData
        {
            get { return usedSizeAppData; }
            set { usedSizeAppData = value; }
        }

        [DataMember]
        public long UsedDiskSpace
        {
            get { return usedDiskSpace; }
            set { usedDiskSpace = value; }
        }

        [DataMember]
        public long ProtectedDataSize
        {
            get { return protectedDataSize; }
            set { protectedDataSize = value; }
        }

        [DataMember]
        public int AverageImageSize
        {
            get { return averageImageSize; }
            set { averageImageSize = value; }
        }
    }
}
