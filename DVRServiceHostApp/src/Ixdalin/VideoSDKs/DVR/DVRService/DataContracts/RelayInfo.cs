/*
 * Sub-device record for a relay, adding only its status. SubDeviceInfo names it as a known type.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class RelayInfo : SubDeviceInfo
    {
        RelayStatus status;

        [DataMember]
        public RelayStatus Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
