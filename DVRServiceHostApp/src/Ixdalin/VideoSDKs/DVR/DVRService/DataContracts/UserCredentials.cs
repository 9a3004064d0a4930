/*
 * Login data sent by a client: name, password, and the client's process and machine names.
 * UserCredentials4Eyes may be sent in its place.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    [KnownType(typeof(UserCredentials4Eyes))]
    public class UserCredentials
    {
        string name;
        string password;
        string clientInfo;
        string clientHost;

        /// <summary>
        /// Used by callers that set properties afterwards; all four fields stay null.
        /// </summary>
        public UserCredentials()
        {
        }

        public UserCredentials(string name, string password)
        {
            this.name = name;
            this.password = password;
            // These values come from the process that runs the constructor, so they describe that
            // process and machine.
            this.clientInfo = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            this.clientHost = System.Environment.MachineName;
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        [DataMember]
        public string ClientInfo
        {
            get { return clientInfo; }
            set { clientInfo = value; }
        }

        [DataMember]
        public string ClientHost
        {
            get { return clientHost; }
            set { clientHost = value; }
        }

        /// <summary>
        /// Gives Name/ClientInfo/ClientHost, for example "op/viewer/HOST1". The password is not
        /// included.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}/{1}/{2}", Name, ClientInfo, ClientHost);
        }
    }
}
