using System.ServiceModel;
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    /// <summary>
    /// Fault raised when a request names a subdevice id the service does not recognize.
    /// </summary>
    [Serializable]
    public class InvalidSubDeviceIdException : FaultException
    {
        public InvalidSubDeviceIdException()
        {
        }

        public InvalidSubDeviceIdException(FaultReason reason)
            : base(reason)
        {
        }
        public InvalidSubDeviceIdException(string reason)
            : base(reason)
        {
        }

        /// <summary>
        /// Serialization constructor; only the reason text travels (see GetObjectData).
        /// </summary>
        protected InvalidSubDeviceIdException(SerializationInfo info, StreamingContext context)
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
