using System;
using System.ServiceModel;
using Ixdalin.DVR.DVRProxyDCOM;
using DataContracts = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using ServiceContracts = Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using MotionQueryHit = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.MotionQueryHit;
using SubDeviceType = Ixdalin.VideoSDKs.DVR.DVRProxy.Core.SubDeviceType;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    ///     This service provides motion detector queries.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class MotionQueryService : ServiceBase, ServiceContracts.IMotionQuery
    {
        #region Members

        /// <summary>
        ///     Video input id of the motion detector to query.
        /// </summary>
        private Guid videoInputId;

        /// <summary>
        ///     Motion query object obtained from the dvr proxy.
        /// </summary>
        private IMotionQuery motionQuery;

        /// <summary>
        ///     Composite task of this detector query.
        /// </summary>
        private IMotionQueryTaskEx motionQueryTask;
        
        #endregion

        #region Construction

        /// <summary>
        ///     Service initialization.
        /// </summary>
        public MotionQueryService() : base(typeof(MotionQueryService).Name)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Accessor for the video input id.
        /// </summary>
        private Guid VideoInputId
        {
            // This must be set before Authenticate runs, because CheckUserPermissions reads it.
            get { return videoInputId; }
            set { videoInputId = value; }
        }

        /// <summary>
        ///     Stub to access the motion query.
        /// </summary>
        private IMotionQuery MotionQuery
        {
            // Reading the query before Initialize has succeeded faults as access denied. This
            // guards every call made out of order.
            get
            {
                if (motionQuery == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }
                return motionQuery;
            }

            // A null query from the archive is rejected here, so a failed creation ends Initialize
            // with a fault.
            set
            {
                if (value == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }
                motionQuery = value;
            }
        }

        /// <summary>
        ///     Stub to access the motion query task.
        /// </summary>
        private IMotionQueryTaskEx MotionQueryTask
        {
            // Calling Cancel or GetHits before Execute faults here with access denied.
            get
            {
                if (motionQueryTask == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }
                return motionQueryTask;
            }
            set
            {
                // If Execute's result is not an IMotionQueryTaskEx, the cast yields null and this
                // setter faults.
                if (value == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }
                motionQueryTask = value;
            }
        }

        #endregion

        #region Service protocol

        /// <summary>
        ///     Initializes object.
        /// </summary>
        public void Initialize(UserCredentials userCredentials, Guid videoInputId)
        {
            // The order matters: the input id, then authentication, then the device lookup.
            // Permissions are checked against the id that was just set.
            logger.Debug("Initialize()");

            // Set input and authenticate
            VideoInputId = videoInputId;
            Authenticate(userCredentials);

            // Get sub device.
            ISubDevice subDevice = DVR.Instance.GetSubDevice(videoInputId);

            // Check type of the subdevice.
            if (subDevice.DeviceType != SubDeviceType.SubDeviceType_VideoInput)
            {
                // Only video inputs own an archive, so other device types are rejected as an
                // invalid id.
                throw new FaultException<InvalidSubDeviceIdException>(new InvalidSubDeviceIdException());
            }
            // Later log lines from this session carry the device name.
            logger.InstanceName = subDevice.Name;

            // Obtain archive from subdevice.
            Guid serviceGuid = GuidMgr.ToGuid(typeof (IArchive));
            IArchive archive = (IArchive)subDevice.Factory.GetService(serviceGuid);
            if (archive == null)
            {
                throw new FaultException<AccessDeniedException>(new AccessDeniedException());
            }

            // Create motion query from the archive.
            MotionQuery = archive.CreateMotionQuery();
        }

        #endregion

        #region Access Rights

        /// <summary>
        ///     Checks the access rights of the user.
        /// </summary>
        protected override void CheckUserPermissions()
        {
            // Querying needs only archive access, not delete rights.
            if (!UserPermission.ArchiveAllowed(VideoInputId))
            {
                throw new FaultException<AccessDeniedException>(new AccessDeniedException());
            }

            base.CheckUserPermissions();
        }

        #endregion

        #region IQuery

        /// <summary>
        ///     Create and fills a new MotionDetectorQueryTask object.
        /// </summary>
        public void Execute(Boolean[] detectorCells, DateTime from, DateTime to)
        {
            // The query starts asynchronously. Hits are fetched later, in pages, with GetHits.
            logger.Debug("Execute()");
            MotionQueryTask = MotionQuery.Execute(detectorCells, from, to) as IMotionQueryTaskEx;
        }

        /// <summary>
        ///     Cancels a query task
        /// </summary>
        public void Cancel()
        {
            logger.Debug("Cancel()");
            MotionQueryTask.Cancel();
        }

        /// <summary>
        ///     Gets a set of hits. Multiple calls to GetResult with consecutive index ranges
        ///     are required to obtain all results.
        /// </summary>
        public MotionQueryHit[] GetHits(Int32 from, Int32 to)
        {
            logger.Debug("GetHits()");
            // Results are read by index range. Clients page through them with consecutive from/to
            // values.
            return MotionQueryTask.GetHits(from, to);
        }

        #endregion
    }
}
