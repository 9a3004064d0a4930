/*
 * Defines the contracts for application data: a name/value pair, a record of such pairs tied to a
 * device and an alarm time span, and a query hit that returns pairs for a From–To range. No field
 * is initialized, so both collections are null until a caller assigns them.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    /// <summary>
    /// As a struct, an AppDataField is copied on every read from a list or array. Writing
    /// list[i].Name = x does not compile, so replace the whole element instead.
    /// </summary>
    [DataContract]
    public struct AppDataField
    {
        string name;
        string value;

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public string Value
        {
            get { return value; }
            // The setter's parameter named value hides the field, so this.value is needed to reach
            // the field.
            set { this.value = value; }
        }
    }

    [DataContract]
    public class AppDataRecord
    {
        string name;
        int deviceId;
        DateTime startTimeOfAlarm;
        DateTime endTimeOfAlarm;
        List<AppDataField> appDataFields;
        DateTime deviceTimeStamp;

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public int DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }

        [DataMember]
        public DateTime StartTimeOfAlarm
        {
            get { return startTimeOfAlarm; }
            set { startTimeOfAlarm = value; }
        }

        [DataMember]
        public DateTime EndTimeOfAlarm
        {
            get { return endTimeOfAlarm; }
            set { endTimeOfAlarm = value; }
        }

        [DataMember]
        public List<AppDataField> AppDataFields
        {
            get { return appDataFields; }
            set { appDataFields = value; }
        }

        [DataMember]
        public DateTime DeviceTimeStamp
        {
            get { return deviceTimeStamp; }
            set { deviceTimeStamp = value; }
        }
    }

    [DataContract]
    public class AppDataQueryHit
    {
        DateTime from;
        DateTime to;
        /// <summary>
        /// This is an array rather than a List, so its length is fixed once it is set. Adding pairs
        /// means assigning a new array.
        /// </summary>
        AppDataField [] appDataFields;

        [DataMember]
        public DateTime From
        {
            get { return from; }
            set { from = value; }
        }

        [DataMember]
        public DateTime To
        {
            get { return to; }
            set { to = value; }
        }

        [DataMember]
        public AppDataField[] AppDataFields
        {
            get { return appDataFields; }
            set { appDataFields = value; }
        }
    }
}
