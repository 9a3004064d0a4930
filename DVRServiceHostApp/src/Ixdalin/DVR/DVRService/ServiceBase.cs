/*
 * Common base for the WCF services. It logs a user in through a COM connection manager, keeps the
 * resulting permission and manager for the session, and releases the manager on Dispose.
 * Subclasses call Authenticate from their Initialize, override CheckUserPermissions to add checks
 * that run right after login, and override OnDispose for their own cleanup. SyncRoot is the single
 * lock guarding the stored permission and manager, and subclasses reuse it for their own state.
 */
#region Usings

using System;
using Ixdalin.DVR.DVRProxyDCOM;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using System.Runtime.InteropServices;
using System.ServiceModel;

#endregion

namespace Ixdalin.DVR.DVRService
{
    #region Usings
    #endregion
    public abstract class ServiceBase : IDisposable
    {
        #region private variables
        private ConnectionServerLib.IConnectionMgr connectionMgr;
        private UserPermission userPermission;
        protected InstanceLogger<ServiceBase> logger;
        protected bool initialized;
        /// <summary>
        /// Monitor locks are reentrant, so setters that lock SyncRoot can be called while it is
        /// already held, as Authenticate does.
        /// </summary>
        protected object SyncRoot { get { return syncRoot; } }
        private object syncRoot = new object();
        #endregion

        #region Constructor

        public ServiceBase(string instanceName)
        {
            logger = new InstanceLogger<ServiceBase>(instanceName);
        }
        #endregion

        /// <summary>
        /// Throws an access denied fault unless initialized is true.
        /// </summary>
        protected void CheckInitialized()
        {
            if (!initialized)
            {
                throw new FaultException<AccessDeniedException>(new AccessDeniedException());
            }
        }

        #region properties
        /// <summary>
        /// Reading before a successful Authenticate throws an access denied fault, which is how
        /// subclass permission checks reject unauthenticated sessions.
        /// </summary>
        protected UserPermission UserPermission
        {
            get
            {
                lock (SyncRoot)
                {
                    if (userPermission == null)
                        throw new FaultException<AccessDeniedException>(new AccessDeniedException());
                    return userPermission;
                }
            }
            set
            {
                this.userPermission = value;
            }
        }

        /// <summary>
        /// Swaps the stored manager under the lock and releases the previous COM object after
        /// leaving this setter's lock, while assigning the same reference releases nothing. Release
        /// failures are logged as warnings and not rethrown, so Dispose can continue.
        /// </summary>
        private ConnectionServerLib.IConnectionMgr ConnectionMgr
        {
            set
            {
                ConnectionServerLib.IConnectionMgr disposeConnectionMgr = null;
                lock (this.SyncRoot)
                {
                    if (!ReferenceEquals(this.connectionMgr, value))
                    {
                        if (this.connectionMgr != null)
                            disposeConnectionMgr = this.connectionMgr;
                        this.connectionMgr = value;
                    }
                }
                if (disposeConnectionMgr != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(disposeConnectionMgr);
                    }
                    catch (Exception ex)
                    {
                        this.logger.Warn("exception in InteropServices.Marshal.ReleaseComObject(connectionMgr) " + ex);
                    }
                }
            }
        }
        #endregion

        #region Methods

        protected void Authenticate(UserCredentials userCredentials)
        {
            ConnectionServerLib.IConnectionMgr connectionMgr = null;
            var permission = GetPermission(userCredentials, out connectionMgr);
            // permission is null when the user does not have any permission
            // retrying once
            if (permission == null)
            {
                // retry #1, with a new connection manager; the failed one is released
                if (Marshal.IsComObject(connectionMgr))
                    Marshal.ReleaseComObject(connectionMgr);
                permission = GetPermission(userCredentials, out connectionMgr); // retry #1
                // A second null releases that manager as well and ends in a
                // WrongUserCredentialsException fault, so no failed manager is kept.
                if (permission == null)
                {
                    if (Marshal.IsComObject(connectionMgr))
                        Marshal.ReleaseComObject(connectionMgr);
                    throw new FaultException<WrongUserCredentialsException>(new WrongUserCredentialsException());
                }
            }
            if (permission == null)
            {
                throw new FaultException<WrongUserCredentialsException>(new WrongUserCredentialsException());
            }
            // Manager and permission are stored together under the lock, and CheckUserPermissions
            // then runs with UserPermission already available.
            lock (SyncRoot)
            {
                this.ConnectionMgr = connectionMgr;
                this.UserPermission = new UserPermission(permission);
            }

            CheckUserPermissions();
        }

        protected virtual void CheckUserPermissions()
        {
            // nop
        }


        private ConnectionServerLib.IUserPermission GetPermission(UserCredentials userCredentials, out ConnectionServerLib.IConnectionMgr connectionMgr)
        {
            ConnectionServerLib.IUserPermission permission = null;
            // Each call creates a new COM ConnectionMgr from its ProgID, and exceptions from
            // creation or logon propagate to the caller.
            connectionMgr = (ConnectionServerLib.IConnectionMgr)Activator.CreateInstance(ComActivation.GetTypeFromProgID("ConnectionServer.ConnectionMgr", null));

            // log in with new connection manager
            ConnectionServerLib.ILogOnEx logOn = connectionMgr as ConnectionServerLib.ILogOnEx;
            // An object without ILogOnEx leaves permission null, which Authenticate treats like
            // rejected credentials.
            if (logOn != null)
            {
                // UserCredentials4Eyes carries a second name and password, and both pairs are
                // passed to LogOn4EyesUsersEx.
                if (userCredentials is UserCredentials4Eyes)
                {
                    var userCredentials4Eyes = userCredentials as UserCredentials4Eyes;
                    permission = logOn.LogOn4EyesUsersEx(userCredentials4Eyes.Name, userCredentials4Eyes.Password,
                        userCredentials4Eyes.Name2, userCredentials4Eyes.Password2, userCredentials.ClientInfo, userCredentials.ClientHost);
                }
                else
                {
                    bool requirePasswordChange;
                    permission = logOn.LogOnUserEx(userCredentials.Name, userCredentials.Password,
                        "", userCredentials.ClientInfo, userCredentials.ClientHost, out requirePasswordChange);
                }
            }
            return permission;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// OnDispose runs first, while the connection and logger are still live. Assigning null
        /// then releases the COM manager, and the logger is disposed last.
        /// </summary>
        public void Dispose()
        {
            this.OnDispose();

            this.ConnectionMgr = null;
            this.logger.Dispose();
        }

        protected virtual void OnDispose()
        {
            // nop
        }
        #endregion
    }
}
