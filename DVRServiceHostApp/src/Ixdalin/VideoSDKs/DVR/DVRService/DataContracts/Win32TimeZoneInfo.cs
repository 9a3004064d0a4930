/*
 * Mirrors the Win32 TIME_ZONE_INFORMATION and SYSTEMTIME layouts as data contracts, plus an extra
 * numeric Id. Values are stored as given: nothing converts them to or from DateTime or checks
 * ranges such as Month within 1 to 12.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    /// <summary>
    /// Each part is a ushort, as in SYSTEMTIME. The members are declared alphabetically, which is
    /// also the order the serializer writes them when no Order is set.
    /// </summary>
    [DataContract]
    public class SystemTime
    {
        ushort day;
        ushort dayOfWeek;
        ushort hour;
        ushort milliseconds;
        ushort minute;
        ushort month;
        ushort second;
        ushort year;

        [DataMember]
        public ushort Day
        {
            get { return day; }
            set { day = value; }
        }

        [DataMember]
        public ushort DayOfWeek
        {
            get { return dayOfWeek; }
            set { dayOfWeek = value; }
        }

        [DataMember]
        public ushort Hour
        {
            get { return hour; }
            set { hour = value; }
        }

        [DataMember]
        public ushort Milliseconds
        {
            get { return milliseconds; }
            set { milliseconds = value; }
        }

        [DataMember]
        public ushort Minute
        {
            get { return minute; }
            set { minute = value; }
        }

        [DataMember]
        public ushort Month
        {
            get { return month; }
            set { month = value; }
        }

        [DataMember]
        public ushort Second
        {
            get { return second; }
            set { second = value; }
        }

        [DataMember]
        public ushort Year
        {
            get { return year; }
            set { year = value; }
        }
    }

    [DataContract]
    public class Win32TimeZoneInfo
    {
        /// <summary>
        /// In the Win32 convention, Bias is in minutes and UTC equals local time plus bias. A zone
        /// one hour ahead of UTC therefore has -60.
        /// </summary>
        int bias;
        string standardName;
        /// <summary>
        /// Under the Win32 rule, a Year of 0 marks a yearly recurring date, with Day giving the
        /// week occurrence (1 to 5) within Month. Here the value is only stored.
        /// </summary>
        SystemTime standardDate;
        int standardBias;
        string daylightName;
        SystemTime daylightDate;
        int daylightBias;
        /// <summary>
        /// Id is not part of the Win32 structure, and nothing here assigns it a meaning.
        /// </summary>
        uint id;

        [DataMember]
        public int Bias
        {
            get { return bias; }
            set { bias = value; }
        }

        [DataMember]
        public string StandardName
        {
            get { return standardName; }
            set { standardName = value; }
        }

        [DataMember]
        public SystemTime StandardDate
        {
            get { return standardDate; }
            set { standardDate = value; }
        }

        [DataMember]
        public int StandardBias
        {
            get { return standardBias; }
            set { standardBias = value; }
        }

        [DataMember]
        public string DaylightName
        {
            get { return daylightName; }
            set { daylightName = value; }
        }

        [DataMember]
        public SystemTime DaylightDate
        {
            get { return daylightDate; }
            set { daylightDate = value; }
        }

        [DataMember]
        public int DaylightBias
        {
            get { return daylightBias; }
            set { daylightBias = value; }
        }

        [DataMember]
        public uint Id
        {
            get { return id; }
            set { id = value; }
        }

    }
}
