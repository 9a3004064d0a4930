using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts
{
    /// <summary>
    /// A service faulty exception which is thrown by the configuration service
    /// </summary>
    [Serializable]
    public class ConfigurationServiceFaultException : FaultException
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public ConfigurationServiceFaultException()
        {
            // intentionally left blank
        }

        /// <summary>
        /// constructor with fault reason
        /// </summary>
        /// <param name="reason">Fault reason</param>
        public ConfigurationServiceFaultException(FaultReason reason) :
            base(reason)
        {
            // intentionally left blank
        }

        /// <summary>
        /// constructor with a found string
        /// </summary>
        /// <param name="reason">fault reason explained in a string</param>
        public ConfigurationServiceFaultException(string reason) :
            base(reason)
        {
            // intentionally left blank
        }

        /// <summary>
        /// serialization constructor; only the reason text travels (see GetObjectData)
        /// </summary>
        /// <param name="info">serialized data</param>
        /// <param name="context">serialization context</param>
        protected ConfigurationServiceFaultException(SerializationInfo info, StreamingContext context) :
            base(info.GetString("Reason"))
        {
            // intentionally left blank
        }

        /// <summary>
        /// writes the reason text only, the FaultException base is not serialized
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Reason", Message);
        }
    }
}
