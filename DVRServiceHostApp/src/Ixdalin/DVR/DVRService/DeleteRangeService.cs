using System;
using System.ServiceModel;
using ServiceContracts = Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using DataContracts = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// With PerSession, each client session keeps its own instance, so the Task set by DeleteRange
    /// stays available to later calls in the same session.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class DeleteRangeService : ModifyRangeBase, ServiceContracts.IDeleteRange, ServiceContracts.IModifyRange
    {
        /// <summary>
        /// The name passed to the base is that of AuthentifyRangeService, not this class.
        /// </summary>
        public DeleteRangeService() : base(typeof(AuthentifyRangeService).Name)
        {
        }

        /// <summary>
        /// This only starts the deletion. Progress and the result are tracked through the Task kept
        /// by the base class.
        /// </summary>
        public void DeleteRange(DateTime from, DateTime to)
        {
            logger.Debug("DeleteRange()");
            Task = Archive.DeleteRange(from, to);
        }

        /// <summary>
        /// Checks the access rights of the user
        /// </summary>
        protected override void CheckUserPermissions()
        {
            // Deleting needs both general archive access and delete rights for the same input. The
            // base checks run only after both of these pass.
            if (!UserPermission.ArchiveAllowed(VideoInputId) ||
                !UserPermission.ArchiveDeleteAllowed(VideoInputId))
            {
                throw new FaultException<DataContracts.AccessDeniedException>(new DataContracts.AccessDeniedException());
            }

            base.CheckUserPermissions();
        }
    }
}
