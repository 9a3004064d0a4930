/*
 * Holds three numeric settings for event notification.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class NotificationSettings
    {
        int holdTime;
        /// <summary>
        /// The defaults 1000 and 1 apply only to objects built with new. Deserialization skips
        /// initializers, so a member missing from a message stays 0.
        /// </summary>
        int waitTime = 1000;
        int maxBufferSize = 1;

        [DataMember]
        public int HoldTime
        {
            set { holdTime = value; }
            get { return holdTime; }
        }

        [DataMember]
        public int WaitTime
        {
            set { waitTime = value; }
            get { return waitTime; }
        }
        
        [DataMember]
        public int MaxBufferSize
        {
            get { return maxBufferSize; }
            set { maxBufferSize = value; }
        }   
    }
}
