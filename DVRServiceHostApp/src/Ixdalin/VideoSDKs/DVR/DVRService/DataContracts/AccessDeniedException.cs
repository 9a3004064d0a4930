using System.ServiceModel;
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    /// <summary>
    /// Fault the service raises when a caller may not perform the requested operation; clients can
    /// catch it apart from other faults.
    /// </summary>
    [Serializable]
    public class AccessDeniedException : FaultException
    {
        public AccessDeniedException()
        {
        }

        public AccessDeniedException(FaultReason reason)
            : base(reason)
        {
        }
        public AccessDeniedException(string reason)
            : base(reason)
        {
        }

        /// <summary>
        /// Serialization constructor; only the reason text travels (see GetObjectData).
        /// </summary>
        protected AccessDeniedException(SerializationInfo info, StreamingContext context)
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
