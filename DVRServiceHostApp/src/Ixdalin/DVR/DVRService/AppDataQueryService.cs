/*
 * Lets a session search the application data archived for one video input. Initialize must come
 * first: it stores the input id, logs in, checks that the id names a video input, and creates a
 * query object from that device's archive service. Execute then starts a search task, and Cancel
 * and GetHits act on the latest task. The private AppDataQuery and QueryTask properties turn a
 * missing object into an AccessDeniedException fault, so calls made out of order fail that way
 * rather than with a null reference.
 */
#region Usings

using System;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Ixdalin.DVR.DVRProxyDCOM;
using AppDataField = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AppDataField;
using AppDataQueryHit = Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AppDataQueryHit;

#endregion

namespace Ixdalin.DVR.DVRService
{
    #region Usings

    using System.ServiceModel;
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

    #endregion

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class AppDataQueryService : ServiceBase, Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts.IAppDataQuery
    {
        #region private variables

        private Guid videoInputId;
        private Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IAppDataQuery appDataQuery;
        private IAppDataQueryTaskEx queryTask;
        #endregion 

        #region Constructor

        public AppDataQueryService()
            : base(typeof(AppDataQueryService).Name)
        {
            
        }

        #endregion

        #region Properties

        /// <summary>
        /// Throws on both a null read and a null write, so GetFieldNames called before a successful
        /// Initialize reports access denied.
        /// </summary>
        private Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IAppDataQuery AppDataQuery
        {
            get
            {
                if (this.appDataQuery == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }
                return appDataQuery;
            }
            set
            {
                if(value == null)
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                appDataQuery = value;
            }
        }

        /// <summary>
        /// Holds the task from the last Execute. A new Execute replaces it, so GetHits and Cancel
        /// address only the newest search.
        /// </summary>
        private IAppDataQueryTaskEx QueryTask
        {
            get
            {
                if (this.queryTask == null)
                {
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                }
                return this.queryTask;
            }
            set
            {
                if(value == null)
                    throw new FaultException<AccessDeniedException>(new AccessDeniedException());

                this.queryTask = value;
            }
        }
        #endregion

        #region IAppDataQuery Members
        
        public void Initialize(UserCredentials userCredentials, Guid videoInputId)
        {
            this.logger.Debug("Initialize()");

            // Stored before Authenticate because Authenticate calls CheckUserPermissions, which
            // reads this id.
            this.videoInputId = videoInputId;
            Authenticate(userCredentials);
            Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice subDevice = DVR.Instance.GetSubDevice(videoInputId);
            // Any sub-device type other than SubDeviceType_VideoInput is rejected with an
            // InvalidSubDeviceIdException fault.
            if (subDevice.DeviceType != Ixdalin.VideoSDKs.DVR.DVRProxy.Core.SubDeviceType.SubDeviceType_VideoInput)
            {
                throw new FaultException<InvalidSubDeviceIdException>(new InvalidSubDeviceIdException());
            }

            this.logger.InstanceName = "AppDataQuery/" + subDevice.Name;
            // The archive is looked up through the device factory by the interface's GUID, and a
            // device without one yields an access denied fault.
            Guid guid = GuidMgr.ToGuid(typeof(Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IArchive));
            Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IArchive archive = (Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IArchive)subDevice.Factory.GetService(guid);
            if(archive == null)
                throw new FaultException<AccessDeniedException>(new AccessDeniedException());

            AppDataQuery = archive.CreateAppDataQuery();
        }

        protected override void CheckUserPermissions()
        {
            // Both plain archive access and archive data access are required for the input.
            if (!this.UserPermission.ArchiveAllowed(this.videoInputId) || !this.UserPermission.ArchiveDataAllowed(this.videoInputId))
            {
                throw new FaultException<AccessDeniedException>(new AccessDeniedException());
            }
            base.CheckUserPermissions();
        }
     
        public string[] GetFieldNames()
        {
            this.logger.Debug("GetFieldNames()");

            return AppDataQuery.GetFieldNames();
        }

        public void Execute(AppDataField[] fieldsToSearch, DateTime from, DateTime to)
        {
            this.logger.Debug("Execute()");

            // If the returned task does not implement IAppDataQueryTaskEx, the as-cast gives null
            // and the QueryTask setter throws an access denied fault.
            QueryTask = AppDataQuery.Execute(Converter.Convert(fieldsToSearch), from, to) as IAppDataQueryTaskEx;
        }

        public void Cancel()
        {
            this.logger.Debug("Cancel()");

            QueryTask.Cancel();
        }

        public AppDataQueryHit[] GetHits(int from, int to)
        {
            this.logger.Debug("GetHits()");

            return QueryTask.GetHits(from, to);
        }

        #endregion
    }
}
