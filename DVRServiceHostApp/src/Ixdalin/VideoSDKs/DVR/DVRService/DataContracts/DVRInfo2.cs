/*
 * Adds a map from Guid to long identifiers to DVRInfo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class DVRInfo2 : DVRInfo
    {
        Dictionary<Guid, long> guidToLongIdDictionary = new Dictionary<Guid, long>();

        /// <summary>
        /// This member is optional on the wire. Deserialization skips field initializers, so when
        /// it is absent the dictionary is null, not empty.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Dictionary<Guid, long> GuidToLongIdDictionary
        {
            get { return guidToLongIdDictionary; }
            set { guidToLongIdDictionary = value; }
        }
    }
}
