/*
 * Sub-device record for an audio input, adding only its status. SubDeviceInfo names it as a known
 * type.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class AudioInputInfo : SubDeviceInfo
    {
        AudioInputStatus status;

        [DataMember]
        public AudioInputStatus Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
