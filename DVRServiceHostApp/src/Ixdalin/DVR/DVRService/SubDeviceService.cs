/*
 * Per-session service that mirrors one DVR sub-device to a polling client. A session calls
 * Initialize to log in and attach to the sub-device by id, or a host builds the service directly
 * from a sub-device and a shared notify event. While attached, each change from the device updates
 * SubDeviceInfo, is appended to a bounded buffer and signals the notify event. GetEvents waits
 * according to the notification settings and then hands over the whole buffer. SyncRoot guards the
 * device reference, the current info and the buffer.
 */
#region Using

using System;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Ixdalin.DVR.DVRProxyDCOM;

#endregion

namespace Ixdalin.DVR.DVRService
{
    #region Usings

    using System.ServiceModel;

    #endregion
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class SubDeviceService : NotificationProvider, ISubDevice
    {
        #region private variables

        private Guid subDeviceId;
        private SubDeviceInfo subDeviceInfo;
        protected ISubDeviceEx subDevice;
        private SubDeviceEvents events = new SubDeviceEvents();

        #endregion

        #region Constructor

        public SubDeviceService()
            : this(typeof(SubDeviceService).Name)
        {
        }

        public SubDeviceService(string instanceName): base(instanceName)
        {
        }

        /// <summary>
        /// This path skips Authenticate. The SubDevice assignment dispatches to any subclass
        /// override even though the subclass constructor has not run yet.
        /// </summary>
        public SubDeviceService(System.Threading.AutoResetEvent notifyEvent, Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice subDevice)
            : base(notifyEvent, subDevice.Name)
        {
            this.Id = subDevice.Id;
            this.SubDevice = (ISubDeviceEx)subDevice;
        }
        #endregion

        #region ISubDevice Members

        public SubDeviceInfo Initialize(UserCredentials userCredentials, Guid subDeviceId)
        {
            this.logger.Debug("Initialize()");
            this.Id = subDeviceId;
            Authenticate(userCredentials);
            // The direct cast throws InvalidCastException for a device that does not implement
            // ISubDeviceEx.
            ISubDeviceEx subDevice = (ISubDeviceEx)DVR.Instance.GetSubDevice(subDeviceId);

            this.logger.InstanceName = subDevice.Name;
            lock (this.SyncRoot)
            {
                this.SubDevice = subDevice;
                this.VerifySubDevice();
                return this.SubDeviceInfo;
            }
        }

        public SubDeviceEvents GetEvents()
        {
            this.logger.Debug("GetEvents()");

            // Holds, then waits until a change signals the event or WaitTime passes, and returns
            // null when nothing is pending.
            CheckTotalTime();
            return TakeEvents();
        }

        #endregion

        #region Helpers

        protected virtual void VerifySubDevice()
        {
            // nop
        }

        /// <summary>
        /// Reassigning the same device does nothing. Otherwise the handler moves from the old
        /// device to the new one, and the current info is seeded from the new device. Assigning
        /// null only detaches, which OnDispose relies on.
        /// </summary>
        protected virtual ISubDeviceEx SubDevice
        {
            get { return subDevice; }
            set
            {
                lock (this.SyncRoot)
                {
                    if (!ReferenceEquals(this.subDevice, value))
                    {
                        ISubDeviceEx oldSubDevice = this.subDevice;
                        if (oldSubDevice != null)
                        {
                            oldSubDevice.SubDeviceChanged -= this.SubDeviceChanged;
                        }

                        this.subDevice = value;
                        if (this.subDevice != null)
                        {
                            this.subDevice.SubDeviceChanged += this.SubDeviceChanged;
                            this.subDeviceInfo = this.subDevice.SubDeviceInfo;
                        }
                    }
                }
            }
        }

        public Guid Id
        {
            get { return subDeviceId; }
            private set { subDeviceId = value; }
        }

        public SubDeviceInfo SubDeviceInfo
        {
            get { return subDeviceInfo; }
            protected set { subDeviceInfo = value; }
        }
        #endregion

        #region Event handling 

        protected void SubDeviceChanged(object sender, SubDeviceChangedEventArgs e)
        {
            lock (this.SyncRoot)
            {
                // TakeEvents leaves the field null after a hand-over, so the next change starts a
                // fresh buffer with BufferOverflow false.
                if (events == null)
                {
                    events = new SubDeviceEvents();
                }

                SubDeviceInfo subDeviceInfo = e.SubDeviceInfo;
                OnSubDeviceChanged(ref subDeviceInfo);
                this.subDeviceInfo = subDeviceInfo;

                events.Events.Add(this.subDeviceInfo);
                // The oldest entry is dropped once the count exceeds MaxBufferSize. With a limit
                // of 3, four changes before a poll keep the last three and set BufferOverflow.
                if (events.Events.Count > Settings.MaxBufferSize)
                {
                    events.Events.RemoveAt(0);
                    events.BufferOverflow = true;
                }
                this.SetNotifyEvent();
            }
        }

        protected virtual void OnSubDeviceChanged(ref SubDeviceInfo subDeviceInfo)
        {
            // nop
        }

        public SubDeviceEvents TakeEvents()
        {
            // Unlocked fast path. The condition is checked again under the lock before the buffer
            // is taken, and an empty buffer stays in place while null is returned.
            if (this.events == null)
            {
                return null;
            }

            SubDeviceEvents events = null;
            lock (this.SyncRoot)
            {
                if (this.events != null && this.events.Events != null && this.events.Events.Count > 0)
                {
                    events = this.events;
                    this.events = null;
                }
            }
            return events;
        }
        #endregion

        protected override void OnDispose()
        {
            this.SubDevice = null;
            base.OnDispose();
        }
    }
}
