// Stand-in for the recorder's system token COM server (CLSID 54BBD7AE-9F80-4186-9894-70EF1DBC63DE),
// which the licensing library creates to get this machine's token. No hardlock is present here, so
// version 2 gives null; versions 1 and 3 give an MD5 over this machine's identity (/etc/machine-id,
// or the machine name where that file is missing).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Recorder
{
    public class SystemToken : ConnectionServerLib.ISystemToken
    {
        public byte[] CalculateToken(ushort nAlgorithmVersion)
        {
            if (nAlgorithmVersion == 2)
            {
                return null;
            }
            string identity = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(Encoding.ASCII.GetBytes(identity));
            }
        }
    }
}
