/*
 * Presents one application-data record from the database server as an item with its alarm time
 * range and named fields. The record and the two alarm times are fixed at construction. Every
 * other property reads the record on each access, so values reflect the record as it is when read.
 * Fields and ToString both walk the record's two-column array, using column 0 as the name and
 * column 1 as the value.
 */
using System;
using System.Text;
using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using CommonInterfacesLib;
using DBServerLib;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    internal class AppDataItem : IAppDataItem
    {
        /// <summary>
        /// Fields returns an empty array if this is null; DeviceId, RecordName, timestamp and
        /// ToString need it to be set.
        /// </summary>
        protected IAppDataRecord record;
        protected DateTime startTimeOfAlarm;
        protected DateTime endTimeOfAlarm;

        internal AppDataItem(IAppDataRecord record, DateTime startTime, DateTime endTime)
        {
            this.record = record;
            this.startTimeOfAlarm = startTime;
            this.endTimeOfAlarm = endTime;
        }

        // --- implement IAppDataItem ---

        public uint DeviceId
        {
            get
            {
                return (uint)record.DeviceID;
            }
        }

        public DateTime StartTimeOfAlarm
        {
            get { return this.startTimeOfAlarm; }
        }

        public DateTime EndTimeOfAlarm
        {
            get { return this.endTimeOfAlarm; }
        }

        public object[] Fields
        {
            get
            {
                if (record != null)
                {
                    // Each row is one field and GetLength(0) counts the rows, so a record with
                    // three fields yields three AppDataField objects, each built from row i.
                    object[,] fields = (object[,])(record.Fields);
                    if (fields != null)
                    {
                        int items = fields.GetLength(0);
                        IAppDataField[] appDataFields = new IAppDataField[items];
                        for (int i = 0; i < items; i++)
                        {
                            string name = (string)fields[i, 0];
                            string value = (string)fields[i, 1];
                            appDataFields[i] = new AppDataField(name, value);
                        }
                        return appDataFields;
                    }
                }
                // An empty array, not null, is returned when there is no record or no field array.
                return new IAppDataField[0];
            }
        }


        // ------- IItem -----------

        public bool IsKeyItem
        {
            get
            {
                return true;
            }
        }

        public Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.ItemType ItemType
        {
            get
            {
                return Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.ItemType.ItemType_AppData;
            }
        }
      

        public string RecordName
        {
            get
            { 
                return record.RecName; 
            }
        }

        public DateTime timestamp
        {
            get
            {
                return Converter.Convert(record.TimeStamp);
            }
        }

        public override string ToString()
        {
            // Milliseconds are printed separately with three digits after the timestamp's own
            // format, so 7 ms shows as 007. One "name=value; " pair follows for each field row.
            string s = string.Format("AppDataItem {0}.{1:000}; Alarm start: {2}, alarm end: {3}; ",
                    timestamp, timestamp.Millisecond, startTimeOfAlarm, endTimeOfAlarm);
            object[,] fields = ((object[,])(record.Fields));
            if (fields != null)
            {
                int count = fields.GetLength(0);
                for (int index = 0; index < count; index++)
                {
                    string name = (string)fields[index, 0];
                    string value = (string)fields[index, 1];
                    s += string.Format("{0}={1}; ", name, value);
                }
            }
            return s;
        }
    }
}
