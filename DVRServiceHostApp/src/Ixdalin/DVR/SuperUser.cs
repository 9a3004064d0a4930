using System.Configuration;

namespace Ixdalin.DVR
{
    /// <summary>
    /// The recorder's built-in account; the proxy accepts it only for a logon to this machine. Read
    /// from the running program's appSettings, so it is null when the key is missing.
    /// </summary>
    internal static class SuperUser
    {
        public static string User
        {
            get { return ConfigurationManager.AppSettings["SuperUser.User"]; }
        }

        public static string Password
        {
            get { return ConfigurationManager.AppSettings["SuperUser.Password"]; }
        }
    }
}
