using System.ServiceModel;
using System;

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
    }
}
