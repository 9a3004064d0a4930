/*
 * Adapts an application-data archive to the generic playback cursor. PlaybackBase moves through
 * the archive and hands each raw batch of records back here. ConvertToItems turns a batch into
 * cursor items, and Convert turns it into AppDataRecord contracts with name/value fields. In both
 * paths, the alarm start and end times come from passing the record's alarm counters to
 * GetTimeStamp on the same archive. That archive is therefore both the base class's cursor and the
 * time lookup. Item count reads and writes go straight through to the archive.
 */
using System;
using System.Collections.Generic;

using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using DBServerLib;
using CommonInterfacesLib;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    internal class AppDataPlayback : PlaybackBase<AppDataRecord>, IArchiveCursor
    {
        /// <summary>
        /// Kept with its IDataArchive type for the time lookups and item count below; the base
        /// class holds the same object as an IArchiveBase.
        /// </summary>
        private IDataArchive appDataArchive;
        internal AppDataPlayback(IDataArchive appDataArchive)
            : base(appDataArchive)
        {
            this.appDataArchive = appDataArchive;
        }

        /// <summary>
        /// Fixed to the application-data stream, and the base's SelectDataStreams returns this no
        /// matter which streams are requested.
        /// </summary>
        public override ArchiveDataStreams SelectedDataStreams
        {
            get
            {
                return ArchiveDataStreams.ArchiveDataStreams_AppData;
            }
        }

        /// <summary>
        /// Records arrive as an object array from the archive's move calls; null gives null, and
        /// otherwise the result has the same length and order as the input.
        /// </summary>
        protected override Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IItem[] ConvertToItems(object records)
        {
            if (records != null)
            {
                object[] appDataRecords = (object[])records;
                Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IAppDataItem[] appDataItems =
                    new Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IAppDataItem[appDataRecords.Length];

                for (int index = 0; index < appDataRecords.Length; index++)
                {
                    ulong counterOfStartAlarm = 0;
                    ulong counterOfEndAlarm = 0;
                    DateTime startTimeOfAlarm;
                    DateTime endTimeOfAlarm;
                   
                    // An entry that is not an IAppDataRecord gets default DateTime values
                    // (0001-01-01 00:00) for both alarm times, and no counter is looked up.
                    IAppDataRecord appDataRecord = appDataRecords[index] as IAppDataRecord;                    
                    if (appDataRecord != null)
                    {
                        // GetAlarmTime yields archive time counters, not times; each counter is
                        // turned into a time by the archive's GetTimeStamp and then converted.
                        appDataRecord.GetAlarmTime(out counterOfStartAlarm, out counterOfEndAlarm);
                        
                        startTimeOfAlarm = Converter.Convert(appDataArchive.GetTimeStamp(counterOfStartAlarm));
                        endTimeOfAlarm = Converter.Convert(appDataArchive.GetTimeStamp(counterOfEndAlarm));
                    
                    }
                    else
                    {
                        startTimeOfAlarm = new DateTime();
                        endTimeOfAlarm = new DateTime();
                    
                    }

                    
                    // Each item wraps the source record together with its resolved alarm start and
                    // end times.
                    appDataItems[index] = new AppDataItem((IAppDataRecord)appDataRecords[index], startTimeOfAlarm, endTimeOfAlarm);
                }

                return appDataItems;
            }
            return null;
        }

        /// <summary>
        /// Called by the base only after an OK move result; null records give null, and records
        /// that convert to null are dropped, so the array can be shorter than the input.
        /// </summary>
        protected override AppDataRecord[] Convert(object records)
        {
            if (records != null)
            {
                List<AppDataRecord> list = new List<AppDataRecord>();
                AppDataRecord appDataRecord;
                foreach (IAppDataRecord item in (object[])records)
                {
                    appDataRecord = Convert(item);
                    if (appDataRecord != null)
                    {
                        list.Add(appDataRecord);
                    }
                }
                return list.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Builds one contract record; a null record gives null, which the batch Convert skips.
        /// </summary>
        private AppDataRecord Convert(IAppDataRecord record)
        {
            if (record != null)
            {
                AppDataRecord appDataRecord = new AppDataRecord();
                ulong counterOfStartAlarm = 0;
                ulong counterOfEndAlarm = 0;
                record.GetAlarmTime(out counterOfStartAlarm, out counterOfEndAlarm);

                appDataRecord.DeviceId = record.DeviceID;
                appDataRecord.Name = record.RecName;
                appDataRecord.StartTimeOfAlarm = Converter.Convert(appDataArchive.GetTimeStamp(counterOfStartAlarm));
                appDataRecord.EndTimeOfAlarm = Converter.Convert(appDataArchive.GetTimeStamp(counterOfEndAlarm));

                // The device timestamp comes from the record itself, unlike the alarm times, which
                // are resolved through the archive.
                appDataRecord.DeviceTimeStamp = Converter.Convert(record.TimeStamp);

                // Returns a 2d object variant array...
                object[,] fields = (object[,])record.Fields;

                // Column 0 holds the name and column 1 the value, one row per field; when Fields
                // is null, AppDataFields stays null rather than becoming an empty list.
                if (fields != null)
                {
                    appDataRecord.AppDataFields = new List<Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AppDataField>();

                    int rows = fields.GetLength(0); // Row count...
                    for (int row = 0; row < rows; row++)
                    {
                        Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AppDataField field = new Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AppDataField();
                        field.Name = (string)fields[row, 0];
                        field.Value = (string)fields[row, 1];

                        // Rows whose name or value is null or empty are skipped, so three rows
                        // with one blank value give two fields.
                        if (!string.IsNullOrEmpty(field.Name) && !string.IsNullOrEmpty(field.Value))
                        {
                            appDataRecord.AppDataFields.Add(field);
                        }
                    }
                }

                return appDataRecord;
            }
            return null;
        }

        /// <summary>
        /// Both accessors pass straight through to the archive's own item count.
        /// </summary>
        protected override int  GetItemCount()
        {
            return appDataArchive.ItemCount;
        }

        protected override void  SetItemCount(int itemCount)
        {
            appDataArchive.ItemCount = itemCount;
        }
    }
}
