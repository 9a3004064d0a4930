using System;
using System.Runtime.Serialization.Formatters;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using ISubDevice = Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice;
using SubDeviceType = Ixdalin.VideoSDKs.DVR.DVRProxy.Core.SubDeviceType;
using TaskStatus = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.TaskStatus;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// Shared base for long-running range tasks on one video input's archive. It holds the most
    /// recent task for Cancel and GetStatus, and starting a new task replaces the reference to the
    /// old one.
    /// </summary>
    public abstract class ModifyRangeBase : ServiceBase, IModifyRange
    {
        private IArchive archive;
        private ITask task;
        private Guid videoInputId;
     
        public ModifyRangeBase(string instanceName) : base(instanceName) { }

        protected Guid VideoInputId
        {
            get
            {
                return videoInputId;
            }
            set
            {
                videoInputId = value;
            }
        }

        protected IArchive Archive
        {
            get
            {
                if (archive == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }

                return archive;
            }
            // Faults on null, so Initialize fails with access denied when the factory has no
            // archive service.
            private set
            {
                if (value == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }

                archive = value;
            }
        }

        protected ITask Task
        {
            get
            {
                return task;
            }
            set
            {
                task = value;
            }
        }

        public void Initialize(UserCredentials userCredentials, Guid videoInputId)
        {
            logger.Debug("Initialize()");

            // Set before Authenticate so that a derived CheckUserPermissions can test this input.
            VideoInputId = videoInputId;
            Authenticate(userCredentials);

            ISubDevice videoInput = DVR.Instance.GetSubDevice(videoInputId);

            // Only video inputs have archives to work on; other types are rejected as an invalid
            // id.
            if (videoInput.DeviceType != SubDeviceType.SubDeviceType_VideoInput)
            {
                throw new FaultException<InvalidSubDeviceIdException>(new InvalidSubDeviceIdException());
            }

            logger.InstanceName = videoInput.Name;

            Archive = (IArchive)videoInput.Factory.GetService(Ixdalin.DVR.DVRProxyDCOM.GuidMgr.ToGuid(typeof(IArchive)));
        }

        public void Cancel()
        {
            logger.Debug("Cancel()");

            // Copied to a local because calls may replace Task between the null check and the use.
            ITask task = Task;
            if (task != null)
            {
                task.Cancel();
            }
        }

        public void GetStatus(out TaskStatus status, out int progress)
        {
            logger.Debug("GetStatus()");

            // With no task started, this reports InvalidArgument and progress 0.
            status = TaskStatus.InvalidArgument;
            progress = 0;
            ITask task = Task;
            if (task != null)
            {
                Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus taskStatus;
                task.GetStatus(out taskStatus, out progress);

                status = Converter.Convert(taskStatus);
            }
        }
    }
}
