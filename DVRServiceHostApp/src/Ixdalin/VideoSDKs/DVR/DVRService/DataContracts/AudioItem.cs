/*
 * Audio media item that adds compression and sample type to the data, key flag and time stamp it
 * inherits from MediaItem.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class AudioItem : MediaItem
    {
        AudioComprType comprType;
        AudioSampleType sampleType;

        [DataMember]
        public AudioComprType ComprType
        {
            set { comprType = value; }
            get { return comprType; }
        }

        [DataMember]
        public AudioSampleType SampleType
        {
            set { sampleType = value; }
            get { return sampleType; }
        }
    }
}
