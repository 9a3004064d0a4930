/*
 * Describes a DVR by its version, time zone names and sub-devices. The list may hold any
 * SubDeviceInfo subtype, and DVRInfo2 may be sent in this type's place.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    [KnownType(typeof(DVRInfo2))]
    public class DVRInfo
    {
        Version version;
        /// <summary>
        /// Inside this namespace, TimeZoneInfo resolves to the data contract class, not
        /// System.TimeZoneInfo, despite the using System directive.
        /// </summary>
        TimeZoneInfo timeZoneInfo;
        List<SubDeviceInfo> subDevices = new List<SubDeviceInfo>();

        [DataMember]
        public Version Version
        {
            get { return version; }
            set { version = value; }
        }

        [DataMember]
        public TimeZoneInfo TimeZoneInfo
        {
            get { return timeZoneInfo; }
            set { timeZoneInfo = value; }
        }

        [DataMember]
        public List<SubDeviceInfo> SubDevices
        {
            get { return subDevices; }
            set { subDevices = value; }
        }
    }
}
