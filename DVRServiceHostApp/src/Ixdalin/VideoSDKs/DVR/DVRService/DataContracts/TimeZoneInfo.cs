/*
 * Holds only the standard and daylight names of a time zone. In this namespace it hides
 * System.TimeZoneInfo, so code here that uses that name gets this class.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class TimeZoneInfo
    {
        string daylightName;
        string standardName;

        [DataMember]
        public string DaylightName
        {
            get { return daylightName; }
            set { daylightName = value; }
        }

        [DataMember]
        public string StandardName
        {
            get { return standardName; }
            set { standardName = value; }
        }
    }
}
