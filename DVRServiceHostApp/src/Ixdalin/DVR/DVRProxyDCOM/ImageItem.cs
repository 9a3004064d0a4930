/*
 * Copies one recorded picture out of a picture record into a self-contained image item: timestamp,
 * frame number, encoding, a private byte buffer and, when present, motion data. All state is set
 * once in the constructor and exposed read-only afterwards.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
    using CommonInterfacesLib;
    using System;

    public class ImageItem : IImageItem, IItem
    {
        private bool isKeyItem;
        private VideoComprType comprType;
        private IMotionInfo motionInfo;
        private byte[] imageData;
        private int frameNumber;
        private DateTime timeStamp;

        internal ImageItem(IPictureRecord pictureRecord)
        {
            this.timeStamp = Converter.Convert(pictureRecord.TimeStamp);
            this.frameNumber = pictureRecord.FrameNumber;
            // Frame numbers 0 and 1 both count as key frames; frame 2 and later do not.
            this.isKeyItem = this.frameNumber <= 1;
            this.comprType = Converter.Convert(pictureRecord.EncodingMethod);
            this.imageData = new byte[pictureRecord.FrameSize];
            // The record copies into the buffer through a reference to its first element, so
            // FrameSize must be at least 1, since indexing element 0 of an empty array throws.
            pictureRecord.CopyFrame(ref this.imageData[0]);
            // Motion data is kept only when it implements IMdInfoVistar; otherwise MotionInfo
            // stays null.
            IMdInfoVistar mdInformation = pictureRecord.MdInformation as IMdInfoVistar;
            if (mdInformation != null)
            {
                this.motionInfo = new MotionInfo(mdInformation);
            }
        }

        public override string ToString()
        {
            // Milliseconds are padded to three digits, so 42 ms prints as ".042".
            return string.Format("ImageItem[{0}] size={1} {2}.{3:000} {4}", new object[] { this.FrameNumber, this.imageData.Length, this.timestamp, this.timestamp.Millisecond, this.IsKeyItem ? "KeyFrame" : "" });
        }

        public VideoComprType ComprType
        {
            get
            {
                return this.comprType;
            }
        }

        public int FrameNumber
        {
            get
            {
                return this.frameNumber;
            }
        }

        public byte[] ImageData
        {
            get
            {
                return this.imageData;
            }
        }

        public bool IsKeyItem
        {
            get
            {
                return this.isKeyItem;
            }
        }

        public ItemType ItemType
        {
            get
            {
                return ItemType.ItemType_Image;
            }
        }

        public IMotionInfo MotionInfo
        {
            get
            {
                return this.motionInfo;
            }
        }

        public DateTime timestamp
        {
            get
            {
                return this.timeStamp;
            }
        }
    }
}
