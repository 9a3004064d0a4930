/*
 * Common part of device metadata: a device number and two separate time values. The four KnownType
 * entries list the subtypes accepted in Metadata-typed members, and a new subtype needs its own
 * entry.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    [KnownType(typeof(AtmMetadata))]
    [KnownType(typeof(CardReaderMetadata))]
    [KnownType(typeof(PosMetadata))]
    [KnownType(typeof(VirtualInputMetadata))]
    public class Metadata
    {
        int deviceId;
        DateTime deviceTime;
        DateTime timeStamp;

        [DataMember]
        public int DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }

        [DataMember]
        public DateTime DeviceTime
        {
            get { return deviceTime; }
            set { deviceTime = value; }
        }

        [DataMember]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }
    }
}
