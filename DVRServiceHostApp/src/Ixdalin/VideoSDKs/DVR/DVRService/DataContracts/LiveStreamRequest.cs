/*
 * Asks for a live stream from one sub-device, identified by Guid, with a flag that limits it to
 * key frames.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class LiveStreamRequest
    {
        Guid subDeviceId;
        bool keyFramesOnly;

        [DataMember]
        public Guid SubDeviceId
        {
            set { subDeviceId = value; }
            get { return subDeviceId; }
        }

        [DataMember]
        public bool KeyFramesOnly
        {
            get { return keyFramesOnly; }
            set { keyFramesOnly = value; }
        }
    }
}
