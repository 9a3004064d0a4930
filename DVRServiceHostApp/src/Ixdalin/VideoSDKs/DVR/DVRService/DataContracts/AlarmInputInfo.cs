/*
 * Data contract for an alarm input sub-device's status. Its KnownType entry lets an
 * AlarmInputInfo2 stand wherever this type is declared.
 */
using System.ServiceModel;
using System.Runtime.Serialization;
using System;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    [KnownType(typeof(AlarmInputInfo2))]
    public class AlarmInputInfo : SubDeviceInfo
    {
        AlarmInputStatus status;

        [DataMember]
        public AlarmInputStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Gives "Name: Status TimeStamp"; Id and Description are left out.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}: {1} {2}", Name, Status, TimeStamp);
        }
    }
}
