/*
 * Base for services that let a client poll for notifications. An AutoResetEvent signals pending
 * data, and NotificationSettings control how long a poll is held and how long it waits for a
 * signal. The event is either created per instance or passed in, so several services can share
 * one. Subclasses call SetNotifyEvent when data arrives and CheckTotalTime before collecting it.
 */
#region Using

using System.Threading;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;

#endregion

namespace Ixdalin.DVR.DVRService
{
    #region Usings

    #endregion
    public abstract class NotificationProvider : ServiceBase, INotificationProvider
    {
        #region Private variables

        private AutoResetEvent notifyEvent;
        private NotificationSettings settings = new NotificationSettings();

        #endregion

        #region Constructor

        public NotificationProvider(string instanceName)
            : base(instanceName)
        {
            this.notifyEvent = new AutoResetEvent(false);
        }

        public NotificationProvider(AutoResetEvent notifyEvent, string instanceName)
            : base(instanceName)
        {
            this.notifyEvent = notifyEvent;
        }

        #endregion

        #region Properties

        protected AutoResetEvent NotifyEvent
        {
            get { return notifyEvent; }
        }

        protected NotificationSettings Settings
        {
            get { return settings; }
        }

        #endregion

        #region Methods

        protected void SetNotifyEvent()
        {
            notifyEvent.Set();
        }

        /// <summary>
        /// Sleeps regardless of the event, and a zero or negative HoldTime skips the sleep.
        /// </summary>
        protected void CheckHoldTime()
        {
            int ms = settings.HoldTime;
            if (ms > 0)
            {
                Thread.Sleep(ms);
            }
        }

        /// <summary>
        /// Returns early when the event is set, after which the AutoResetEvent resets, so one Set
        /// releases one waiter.
        /// </summary>
        protected void CheckWaitTime()
        {
            int ms = settings.WaitTime;
            if (ms > 0)
            {
                notifyEvent.WaitOne(ms, false);
            }
        }

        /// <summary>
        /// With HoldTime 100 and WaitTime 1000, a call takes at least 100 ms and at most about 1100
        /// ms.
        /// </summary>
        protected void CheckTotalTime()
        {
            CheckHoldTime();
            CheckWaitTime();
        }

        #endregion

        #region INotificationProvider Members

        public NotificationSettings GetSettings()
        {
            this.logger.Debug("GetSettings()");

            return settings;
        }

        public void SetSettings(NotificationSettings notificationSettings)
        {
            this.logger.Debug("SetSettings()");

            // The argument replaces the object outright, so a null one would make later reads of
            // HoldTime or WaitTime throw.
            settings = notificationSettings;
            this.OnNotificationSettingsChanged();
        }

        protected virtual void OnNotificationSettingsChanged()
        {
            // nop
        }
        #endregion
    }
}
