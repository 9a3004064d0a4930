/*
 * Reports one storage drive: its name, state, type, compression and write flags, and three size
 * values.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class DriveInfo
    {
        string name;
        DriveState state;
        /// <summary>
        /// System.IO is not imported, so DriveType here is not System.IO.DriveType.
        /// </summary>
        DriveType type;
        bool isCompressed;
        bool isWriteable;

        /// <summary>
        /// The three sizes are plain ints set independently. Nothing here derives one from another
        /// or checks that used plus free equals total, so whoever fills them must keep them
        /// consistent.
        /// </summary>
        int usedSize;
        int totalSize;
        int freeSize;

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public DriveState State
        {
            get { return state; }
            set { state = value; }
        }

        [DataMember]
        public DriveType Type
        {
            get { return type; }
            set { type = value; }
        }

        [DataMember]
        public bool IsCompressed
        {
            get { return isCompressed; }
            set { isCompressed = value; }
        }

        [DataMember]
        public bool IsWriteable
        {
            get { return isWriteable; }
            set { isWriteable = value; }
        }

        [DataMember]
        public int UsedSize
        {
            get { return usedSize; }
            set { usedSize = value; }
        }

        [DataMember]
        public int TotalSize
        {
            get { return totalSize; }
            set { totalSize = value; }
        }

        [DataMember]
        public int FreeSize
        {
            get { return freeSize; }
            set { freeSize = value; }
        }
    }
}
