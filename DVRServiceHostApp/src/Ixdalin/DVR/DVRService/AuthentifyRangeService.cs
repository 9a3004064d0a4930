using System;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;

namespace Ixdalin.DVR.DVRService
{
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.PerSession)]
    public class AuthentifyRangeService : ModifyRangeBase, IAuthentifyRange
    {
        public AuthentifyRangeService() : base(typeof(AuthentifyRangeService).Name) { }

        #region IAuthentifyRange implementation

        public void AuthentifyRange(DateTime from, DateTime to)
        {
            logger.Debug("AuthentifyRange()");

            // Starts the check asynchronously and returns at once. Progress is read through
            // GetStatus, and the result through GetManipulated.
            Task = Archive.AuthentifyRange(from, to);
        }

        /// <summary>
        /// Needs a task started by AuthentifyRange on this session; otherwise Task is null and the
        /// cast yields null.
        /// </summary>
        public bool GetManipulated(out RecType recType, out DateTime timeStamp)
        {
            logger.Debug("GetManipulated()");

            Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.RecType proxyRecType;
            bool r = ((Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IAuthentifyTask)Task).GetManipulated(out proxyRecType, out timeStamp);
            recType = Converter.Convert(proxyRecType);

            return r;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Authentication faults unless the user may view the archive of the input set in
        /// Initialize.
        /// </summary>
        protected override void CheckUserPermissions()
        {
            if (!UserPermission.ArchiveAllowed(VideoInputId))
            {
                throw new FaultException<AccessDeniedException>(new AccessDeniedException());
            }

            base.CheckUserPermissions();
        }
        #endregion
    }
}
