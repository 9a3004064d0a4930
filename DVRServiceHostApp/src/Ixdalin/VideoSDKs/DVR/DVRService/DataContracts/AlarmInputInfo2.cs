/*
 * Extends the alarm input record with a Metadata object, which may be any subtype Metadata lists
 * as known.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class AlarmInputInfo2 : AlarmInputInfo
    {
        Metadata metadata;

        [DataMember]
        public Metadata Metadata
        {
            get { return metadata; }
            set { metadata = value; }
        }

        /// <summary>
        /// Appends only the word "Metadata", not the object's contents.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + " Metadata";
        }
    }
}
