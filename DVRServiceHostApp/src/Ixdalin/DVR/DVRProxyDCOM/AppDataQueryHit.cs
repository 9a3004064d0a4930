/*
 * Holds one query hit: the from/to times and the fields found, as built by the query task when it
 * reads the server's hits. All data is set in the constructor and only read afterwards.
 */
using System;
using System.Linq;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using Interop.DVRProxyInterfaces;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    internal class AppDataQueryHit : IAppDataQueryHit
    {
        private DateTime from;
        private DateTime to;
        private AppDataField[] appDataFields;

        internal AppDataQueryHit(DateTime from, DateTime to, AppDataField[] appDataFields)
        {
            this.from = from; 
            this.to = to;
            this.appDataFields = appDataFields;
        }

        private int FieldCount
        {
            get
            {
                if (appDataFields == null) { return 0; }
                return appDataFields.GetLength(0);
            }
        }

        // Members of IAppDataQueryHit

        public Interop.DVRProxyInterfaces.AppDataField[] Fields
        {
            get
            {
                // Returns null, not an empty array, when the hit was built without fields.
                // Otherwise each call returns a new array holding the same field objects, so
                // callers may reorder the array, but changes to a field's Name or Value are
                // shared.
                if (appDataFields == null) { return null; }
                int items = appDataFields.GetLength(0);
                Interop.DVRProxyInterfaces.AppDataField[] result = new Interop.DVRProxyInterfaces.AppDataField[FieldCount];
                for (int i = 0; i < items; i++)
                {
                    result[i] = appDataFields[i];
                }
                return result;
            }
        }

        public System.DateTime From
        {
            get 
            { 
                return from; 
            }
        }

        public System.DateTime To
        {
            get 
            { 
                return to; 
            }
        }
    }
}
