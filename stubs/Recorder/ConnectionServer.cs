// Stand-in for the recorder's connection server (COM server ProgId ConnectionServer.ConnectionMgr):
// log-on against the users in Recorder.xml, version info, the rights of a logged-on user, and
// after a log-on the other servers' objects by IID. Restart requests are only recorded
// (Device.Requests).
using System;
using System.Linq;
using ConnectionServerLib;

namespace Recorder
{
    public class ConnectionMgr : IConnectionMgr, ILogOnEx, IVersionMgr, IVersionInfo, IInterfaceMgr
    {
        private User user;

        public ConnectionMgr()
        {
            Device.Ensure();
        }

        public csLogonEnum LogOn(string UserName, string Password, string ClientInfo, string ClientHost)
        {
            return LogOnUser(UserName, Password, "", ClientInfo, ClientHost);
        }

        public csLogonEnum LogOnUser(string UserName, string Password, string NewPassword, string ClientInfo, string ClientHost)
        {
            bool requirePasswordChange;
            return LogOnUserEx(UserName, Password, NewPassword, ClientInfo, ClientHost, out requirePasswordChange) != null
                ? csLogonEnum.csLogonSucceeded : csLogonEnum.csLogonFailed;
        }

        /// <summary>
        /// Both users must be known and different; the rights are those of the first.
        /// </summary>
        public csLogonEnum LogOn4EyesUsers(string UserName1, string Password1, string UserName2, string Password2, string ClientInfo, string ClientHost)
        {
            return LogOn4EyesUsersEx(UserName1, Password1, UserName2, Password2, ClientInfo, ClientHost) != null
                ? csLogonEnum.csLogonSucceeded : csLogonEnum.csLogonFailed4Eyes;
        }

        /// <summary>
        /// A non-empty NewPassword replaces the user's password after a successful log-on.
        /// </summary>
        public IUserPermission LogOnUserEx(string UserName, string Password, string NewPassword, string ClientInfo, string ClientHost, out bool RequirePasswordChange)
        {
            RequirePasswordChange = false;
            lock (Device.Sync)
            {
                user = Device.Check(UserName, Password);
                if (user != null && !string.IsNullOrEmpty(NewPassword))
                    user.Password = NewPassword;
                return user == null ? null : new Permission(user);
            }
        }

        public IUserPermission LogOn4EyesUsersEx(string UserName1, string Password1, string UserName2, string Password2, string ClientInfo, string ClientHost)
        {
            User first = Device.Check(UserName1, Password1), second = Device.Check(UserName2, Password2);
            user = first != null && second != null && first != second ? first : null;
            return user == null ? null : new Permission(user);
        }

        public void GetVersionInfo(out int MajorVersion, out int MinorVersion)
        {
            MajorVersion = Device.Major;
            MinorVersion = Device.Minor;
        }

        /// <summary>
        /// Null before a successful log-on and for an IID no server here implements.
        /// </summary>
        public object GetInterface(ref Guid riid)
        {
            if (user == null)
                return null;
            Guid iid = riid;
            return new object[] { this, new Database(), new LiveImage(), new DomeCameraManager() }
                .FirstOrDefault(o => o.GetType().GetInterfaces().Any(i => i.GUID == iid));
        }

        public IVersionInfo VersionInfo { get { return this; } }
        public int MajorPart { get { return Device.Major; } }
        public int MinorPart { get { return Device.Minor; } }
        public int SubminorPart { get { return Device.Subminor; } }
        public int BuildPart { get { return Device.Build; } }

        public void Fire_OnReset(string ModuleName)
        {
            Device.Request("Fire_OnReset(" + ModuleName + ")");
        }
    }

    internal class Permission : IUserPermission
    {
        private readonly User user;

        internal Permission(User user)
        {
            this.user = user;
        }

        public bool LiveStreamingAllowed(int CameraID) { return Allowed(user.Live, CameraID); }
        public bool ArchiveAllowed(int CameraID) { return Allowed(user.Archive, CameraID); }
        public bool ArchiveDataAllowed(int CameraID) { return Allowed(user.Data, CameraID); }
        public bool ArchiveDeleteAllowed(int CameraID) { return Allowed(user.Delete, CameraID); }
        public bool RelayAllowed(int RelayID) { return Allowed(user.Relays, RelayID); }

        private static bool Allowed(System.Collections.Generic.HashSet<int> ids, int id)
        {
            lock (Device.Sync)
                return ids == null || ids.Contains(id);
        }
    }
}
