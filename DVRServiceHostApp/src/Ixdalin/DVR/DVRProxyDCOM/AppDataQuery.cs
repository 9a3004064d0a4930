using System;
using System.Linq;
using System.Text;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using DBServerLib;
using Interop.DVRProxyInterfaces;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    /// <summary>
    /// Holds the archive's query object; search parameters are only set when Execute runs.
    /// </summary>
    internal class AppDataQuery : IAppDataQuery
    {
        private IQuery query;

        internal AppDataQuery(IQuery query)
        {
            this.query = query;
        }

        // IAppDataQuery Members

        public IAppDataQueryTask Execute(Interop.DVRProxyInterfaces.AppDataField[] fields, DateTime from, DateTime to)
        {
            // The query cannot do something meaningful until the Execute is called. 
            // Thus, null tests are necessary.

            if (query == null) { return null; }
            
            // The returned field names are discarded, so only the GetFields call on the query
            // takes effect here.
            GetFieldNames();

            object parameters = null;
            if (fields != null) 
            {
                int items = fields.GetLength(0);
                // Packs the search fields into a two-column array with the name in column 0 and
                // the value in column 1, matching the layout the query returns.
                parameters = new object[items, 2];
                for (int i = 0; i < items; i++)
                {
                    IAppDataField field = fields.GetValue(i) as IAppDataField;
                    // Entries that are null or not IAppDataField leave both cells of their row
                    // null.
                    if (field != null)
                    {
                        ((object[,])(parameters))[i, 0] = field.Name;
                        ((object[,])(parameters))[i, 1] = field.Value;
                    }
                }
            }
            query.Execute(enumQueryType.QueryType_AppData,
                          Converter.Convert(from),
                          Converter.Convert(to),
                          parameters);
            // The task shares the same query object, so cancelling or polling the task acts on
            // this search.
            return new AppDataQueryTask(query);
        }

        public string[] GetFieldNames()
        {
            object fields;
            query.GetFields(out fields);
            if (fields == null) { return new string[0]; }
            object[,] items = (object[,])(fields);
            if (items == null) { return new string[0]; }
            int count = items.GetLength(0);
            string[] names = new string[count];

            // The result has one slot per field index, and empty fields keep their position as
            // null so that indices still line up.
            for (int index = 0; index < count; index++)
            {
                object name = items[index, 0];  // The DBServer uses VT_VARIANT for fields which can 
                                                // contain either VT_BSTR or VT_EMPTY. The latter indicates, that 
                                                // the field is never used but without them we could not differ field indices.
                if (name != null && name.GetType() == typeof(string)) // .NET: Variant (VT_VARIANT) => System.Object
                {
                    names[index] = (string)name;
                }
            }
            return names;
        }
    }
}
