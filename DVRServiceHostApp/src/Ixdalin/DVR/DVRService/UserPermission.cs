#region Usings

using System;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

#endregion

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// Rights of the session's user as the recorder reports them at log-on. The recorder asks
    /// for its own device ids, so each Guid is translated through the proxy's GuidMgr.
    /// </summary>
    public class UserPermission
    {
        #region private variables
        private ConnectionServerLib.IUserPermission permission;
        #endregion

        #region Constructor

        public UserPermission(ConnectionServerLib.IUserPermission permission)
        {
            this.permission = permission;
        }
        #endregion

        #region properties
        public ConnectionServerLib.IUserPermission Permission
        {
            get { return permission; }
        }
        #endregion

        #region Methods

        public UserPermissions GetVideoInputPermissions(Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice videoInput)
        {
            int id = GetPelvaBexId(videoInput.Id);
            UserPermissions userPermissions = 0;
            if (permission.LiveStreamingAllowed(id))
                userPermissions |= UserPermissions.LiveStreams;
            if (permission.ArchiveAllowed(id))
                userPermissions |= UserPermissions.ImagePlayback;
            if (permission.ArchiveDataAllowed(id))
                userPermissions |= UserPermissions.AppData;
            if (permission.ArchiveDeleteAllowed(id))
                userPermissions |= UserPermissions.DeleteRecordedData;
            return userPermissions;
        }

        public bool RelayAllowed(Guid relayId)
        {
            return permission.RelayAllowed(GetPelvaBexId(relayId));
        }

        public bool LiveStreamingAllowed(Guid videoInputId)
        {
            return permission.LiveStreamingAllowed(GetPelvaBexId(videoInputId));
        }

        public bool ArchiveAllowed(Guid videoInputId)
        {
            return permission.ArchiveAllowed(GetPelvaBexId(videoInputId));
        }

        public bool ArchiveDataAllowed(Guid videoInputId)
        {
            return permission.ArchiveDataAllowed(GetPelvaBexId(videoInputId));
        }

        public bool ArchiveDeleteAllowed(Guid videoInputId)
        {
            return permission.ArchiveDeleteAllowed(GetPelvaBexId(videoInputId));
        }

        private static int GetPelvaBexId(Guid id)
        {
            return DVR.Instance.DVRProxy.GuidMgr.GetPelvaBexId(id);
        }
        #endregion
    }
}
