/*
 * Base record for each sub-device kind: Guid id, type, name, description and time stamp. Its five
 * KnownType entries let the listed subclasses travel in members typed as SubDeviceInfo, such as
 * DVRInfo.SubDevices.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    [KnownType(typeof(AlarmInputInfo))]
    [KnownType(typeof(AlarmInputInfo2))]
    [KnownType(typeof(AudioInputInfo))]
    [KnownType(typeof(RelayInfo))]
    [KnownType(typeof(VideoInputInfo))]
    public class SubDeviceInfo
    {
        Guid id;
        string name;
        /// <summary>
        /// DeviceType is set separately from the object's class. Nothing keeps it in step with
        /// whether the object is, for example, a RelayInfo.
        /// </summary>
        SubDeviceType deviceType;
        string description;
        DateTime timeStamp;

        [DataMember]
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        [DataMember]
        public SubDeviceType DeviceType
        {
            get { return deviceType; }
            set { deviceType = value; }
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [DataMember]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }
    }
}
