/*
 * Lists the preposition names and command names of a PTZ device as two string arrays, both null
 * until set.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class PTZDeviceInfo
    {
        string[] prepositions;
        string[] commands;

        [DataMember]
        public string[] Prepositions
        {
            set { prepositions = value; }
            get { return prepositions; }
        }

        [DataMember]
        public string[] Commands
        {
            set { commands = value; }
            get { return commands; }
        }
    }
}
