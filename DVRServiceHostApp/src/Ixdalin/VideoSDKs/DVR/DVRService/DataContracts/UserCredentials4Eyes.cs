/*
 * Adds a second name and password to the credentials. ToString is inherited, so only the first
 * name, client info and host appear in it.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class UserCredentials4Eyes : UserCredentials
    {
        string name2;
        string password2;

        [DataMember]
        public string Name2
        {
            get { return name2; }
            set { name2 = value; }
        }

        [DataMember]
        public string Password2
        {
            get { return password2; }
            set { password2 = value; }
        }
    }
}
