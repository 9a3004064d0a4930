/*
 * Adds an external alarm id and a sequence of text fields to the shared Metadata fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class PosMetadata : Metadata
    {
        ulong extAlarmId;
        IEnumerable<string> fields;

        [DataMember]
        public ulong ExtAlarmId
        {
            get { return extAlarmId; }
            set { extAlarmId = value; }
        }
        /// <summary>
        /// The serializer enumerates this sequence when sending, so a lazily built sequence runs at
        /// that moment.
        /// </summary>
        [DataMember]
        public IEnumerable<string> Fields
        {
            get { return fields; }
            set { fields = value; }
        }
    }
}
