using System.ServiceModel;
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    /// <summary>
    /// Fault reported for errors in the recording database.
    /// </summary>
    [Serializable]
    public class DatabaseException : FaultException
    {
        public DatabaseException()
        {
        }

        public DatabaseException(FaultReason reason)
            : base(reason)
        {
        }
        public DatabaseException(string reason)
            : base(reason)
        {
        }

        /// <summary>
        /// Serialization constructor; only the reason text travels (see GetObjectData).
        /// </summary>
        protected DatabaseException(SerializationInfo info, StreamingContext context)
            : base(info.GetString("Reason"))
        {
        }

        /// <summary>
        /// Writes the reason text only; the FaultException base is not serialized.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Reason", Message);
        }
    }
}
