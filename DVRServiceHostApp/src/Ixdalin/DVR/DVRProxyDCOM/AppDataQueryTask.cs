/*
 * Wraps a running database query for application data and exposes its status, cancellation and
 * hits. The query object is the one started by AppDataQuery.Execute, and each call here reads the
 * server's current hit list anew through GetHits. There are two hit readers. The IAppDataQueryTask
 * one fills a fixed-length array and tolerates out-of-range indices. The IAppDataQueryTaskEx one
 * throws on bad indices and returns only the hits it could build.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using DBServerLib;
using DataContracts = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    internal class AppDataQueryTask : IAppDataQueryTask, IAppDataQueryTaskEx
    {
        private IQuery query;

        internal AppDataQueryTask(IQuery query)
        {
            this.query = query;
        }

        // Members of IAppDataQueryTask

        public void Cancel()
        {
            if (query != null) 
            {
                query.Cancel();
            }
        }

        public void GetStatus(out TaskStatus status, out int progress, out int hitcount)
        {
            uint progress_;
            uint hitcount_;
            // The server call takes the hit count before the progress; both unsigned values are
            // cast to int for the callers.
            enumQueryStatus s = query.GetStatus(out hitcount_, out progress_);
            progress = (int)progress_;
            hitcount = (int)hitcount_;
            status = Converter.Convert(s);
        }

        public IAppDataQueryHit[] GetHits(int indexOfFirstHit, int indexOfLastHit)
        {
            // Negative or reversed ranges yield an empty array rather than an exception.
            if (indexOfFirstHit < 0 || indexOfLastHit < 0 || indexOfFirstHit > indexOfLastHit)
            {
                return new IAppDataQueryHit[0];
            }

            // The result length comes from the requested range, not from the hits available.
            // Asking for 0..9 when only 4 hits exist returns 10 slots, of which slots 4 to 9 stay
            // null.
            AppDataQueryHit[] hit_list = new AppDataQueryHit[indexOfLastHit - indexOfFirstHit + 1];

            /// This queryHits structure has the following format.
            /// object [] {from timestamp, to timestamp, object [,] item-list}]
            /// from timestamp: VT_UI8
            /// to timestamp VT_UI8
            /// 2-dimensional array with the size 2 x nr of fields
            /// ------------
            /// | name_1   |
            /// | value_1  |
            /// | name_2   |
            /// | value_2  |
            /// | ...      |
            /// | name_n   |
            /// | value_n  |
            /// ------------
            object queryHits;
            query.GetHits(out queryHits);
            if (queryHits == null) 
            {
                return new IAppDataQueryHit[0];
            }
            object[] hits = (object[])queryHits;
            if (hits == null)
            {
                return new IAppDataQueryHit[0];
            }
            // Clamps the request to the array's bounds. Entries that are not IQueryHit also leave
            // their slot null.
            int lowest = Math.Max(indexOfFirstHit, hits.GetLowerBound(0));
            int highest = Math.Min(indexOfLastHit, hits.GetUpperBound(0));
            for (int i = lowest; i <= highest; i++)
            {
                CommonInterfacesLib.IQueryHit hit = hits[i] as CommonInterfacesLib.IQueryHit;
                if (hit != null)
                {
                    DateTime fromTime = Converter.Convert(hit.StartTime);
                    DateTime toTime = Converter.Convert(hit.EndTime);
                    object[,] fields = (object[,])hit.Fields;

                    int itemCount = fields.GetLength(0);
                    AppDataField[] appDataFields = new AppDataField[itemCount];
                    if (itemCount > 0)
                    {
                        for (int index = 0; index < itemCount; index++)
                        {
                            string name = (string)fields[index, 0];
                            string value = (string)fields[index, 1];
                            appDataFields[index] = new AppDataField(name, value);
                        }
                    }
                    // The slot index is relative to the clamped start, so for a request of 5..7,
                    // hit 5 goes to slot 0.
                    hit_list[i - lowest] = new AppDataQueryHit(fromTime, toTime, appDataFields);
                }
            }
            // Copied into an array of the interface type, which is the declared return type.
            IAppDataQueryHit[] hits_ = new IAppDataQueryHit[indexOfLastHit - indexOfFirstHit + 1];
            for (int i = 0; i < hits_.GetLength(0); i++)
            {
                hits_[i] = hit_list[i];
            }
            return hits_;
        }

        DataContracts.AppDataQueryHit[] IAppDataQueryTaskEx.GetHits(int from, int to)
        {
            // Unlike the other GetHits, bad ranges and indices past the last hit throw
            // ArgumentOutOfRangeException, and an empty hit list gives null.
            if (from < 0 || to < 0 || from > to)
                throw new ArgumentOutOfRangeException();           

            object queryHits;
            query.GetHits(out queryHits);
            object[] hits = (object[])queryHits;

            if (hits == null || hits.Length == 0)
                return null;

            if (from > hits.GetUpperBound(0) || to > hits.GetUpperBound(0))
                throw new ArgumentOutOfRangeException();

            List<DataContracts.AppDataQueryHit> appDataQueryHits = new List<DataContracts.AppDataQueryHit>();

            // Skipped entries shrink the result, so element k need not correspond to hit from + k.
            for (int i = from; i <= to; i++)
            {
                CommonInterfacesLib.IQueryHit hit = hits[i] as CommonInterfacesLib.IQueryHit;
                if (hit != null)
                {
                    DataContracts.AppDataQueryHit appDataQueryHit = new DataContracts.AppDataQueryHit();
                    appDataQueryHit.From = Converter.Convert(hit.StartTime);
                    appDataQueryHit.To = Converter.Convert(hit.EndTime);

                    object[,] fields = (object[,])hit.Fields;
                    int itemCount = fields.GetLength(0);
                    DataContracts.AppDataField[] appDataFields = new DataContracts.AppDataField[itemCount];

                    // With no field rows, AppDataFields is left at its default instead of
                    // receiving an empty array.
                    if (itemCount > 0)
                    {
                        for (int index = 0; index < itemCount; index++)
                        {
                            appDataFields[index] = new DataContracts.AppDataField { Name = (string)fields[index, 0], Value = (string)fields[index, 1] };
                        }
                        appDataQueryHit.AppDataFields = appDataFields;
                    }
                    appDataQueryHits.Add(appDataQueryHit);
                }
            }

            return appDataQueryHits.ToArray();
        }      
    }
}
