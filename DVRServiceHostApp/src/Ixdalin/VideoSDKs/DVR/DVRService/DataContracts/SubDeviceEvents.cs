/*
 * Holds sub-device records reported as events, in a list that starts empty when built with new,
 * beside a BufferOverflow flag. The list may hold any known SubDeviceInfo subtype.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class SubDeviceEvents
    {
        bool bufferOverflow;

        List<SubDeviceInfo> events = new List<SubDeviceInfo>();

        [DataMember]
        public bool BufferOverflow
        {
            get { return bufferOverflow; }
            set { bufferOverflow = value; }
        }

        [DataMember]
        public List<SubDeviceInfo> Events
        {
            get { return events; }
            set { events = value; }
        }
    }
}
