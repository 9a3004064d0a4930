using System.ServiceModel;
using System;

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
    }
}
