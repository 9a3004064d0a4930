/*
 * Video frame item that adds frame number, compression type and optional motion data to
 * MediaItem's fields.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class ImageItem : MediaItem
    {
        int frameNumber;
        VideoComprType comprType;
        MotionDetectionInfo motionInfo;

        [DataMember]
        public int FrameNumber
        {
            set { frameNumber = value; }
            get { return frameNumber; }
        }

        [DataMember]
        public VideoComprType ComprType
        {
            set { comprType = value; }
            get { return comprType; }
        }

        [DataMember]
        public MotionDetectionInfo MotionInfo
        {
            get { return motionInfo; }
            set { motionInfo = value; }
        }

        /// <summary>
        /// Example: frame 5 with 1200 bytes, 7 ms and a key frame gives "ImageItem[5] size=1200
        /// &lt;time&gt;.007 KeyFrame". Null Data shows size=0, and a non-key frame leaves a
        /// trailing space.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ImageItem[{0}] size={1} {2}.{3:000} {4}",
                   FrameNumber, (this.Data != null) ? this.Data.Length : 0, TimeStamp, TimeStamp.Millisecond, IsKeyItem ? "KeyFrame" : "");
        }
    }
}
