/*
 * One hit of a motion search, given as a From–To span. The class does not require From to precede
 * To.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class MotionQueryHit
    {
        DateTime from;
        DateTime to;

        [DataMember]
        public DateTime From
        {
            get { return from; }
            set { from = value; }
        }

        [DataMember]
        public DateTime To
        {
            get { return to; }
            set { to = value; }
        }
    }
}
