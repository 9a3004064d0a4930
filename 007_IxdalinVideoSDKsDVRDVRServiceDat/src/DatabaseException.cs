using System.ServiceModel;
using System;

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
    }
}
