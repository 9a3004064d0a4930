/*
 * Carries motion detection results: raw bytes, two dimensions and a detection type, stored as
 * given with no checks.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class MotionDetectionInfo
    {
        byte[] data;
        int dimX;
        int dimY;
        MotionDetectionType detectionType;

        /// <summary>
        /// The wire name is MotionData, taken from the property, though the backing field is named
        /// data.
        /// </summary>
        [DataMember]
        public byte[] MotionData
        {
            get { return data; }
            set { data = value; }
        }

        [DataMember]
        public int DimX
        {
            get { return dimX; }
            set { dimX = value; }
        }

        [DataMember]
        public int DimY
        {
            get { return dimY; }
            set { dimY = value; }
        }

        [DataMember]
        public MotionDetectionType DetectionType
        {
            get { return detectionType; }
            set { detectionType = value; }
        }
    }
}
