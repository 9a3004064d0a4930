using System;
using System.Collections.Generic;
using System.Threading;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using AlarmInputStatus = Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AlarmInputStatus;

using CommonInterfacesLib;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    /** <summary>Digital Input information from JobServerState.</summary>
     * <remarks>
     * <para>Provides information about a digital input signal, generically it can be a real Alarm Input (ALM input),
     * a virtual input (VI) or any type of data input (credit card reader, POS/ATM bridge)</para>
     * </remarks>
     */
    internal class AlarmInput : SubDevice, IAlarmInput, IAlarmInputEx, JobServerLib._IInputCtrlEvents
    {
        /// <summary>
        /// Kept only to unregister this object as event sink on dispose.
        /// </summary>
        private readonly JobServerLib.IInputCtrl inputCtrl;
        private AlarmInputInfo2 alarmInputInfo2;
        // 2013-08-15: We want a list - for the case when more than one type of alarm input
        //             have the same number.
        private readonly SyncList<IAlarmInputEventSink> stateEvent = new SyncList<IAlarmInputEventSink>();

        /** <summary>Constructor.</summary>
         * <remarks>
         * <para>The "sub-device" wrapped here is really a stub. It comprises functionality specific to state but not to
         * physical definition of the input. That is, the state is according to "instantaneous measurement" over the
         * physical input. The
         * state is sufficient to support "server-swipes" of the card magnetic strip. Access to full physical input
         * definition is provided by the
         * SubDeviceInfo / AlarmInputInfo / AlarmInputInfo2 classes.</para></remarks>
         * <param name="dvrProxy">The DVR-Proxy that creates this sub-device.</param>
         * <param name="alarmInputInfo">The "micro device information" required in those device classes.</param>
         * <param name="inputCtrl">The interface wrapped as a stub/wrapper.</param>
         */
        internal AlarmInput(DVRProxy dvrProxy, AlarmInputInfo alarmInputInfo, JobServerLib.IInputCtrl inputCtrl)
            : base(dvrProxy, alarmInputInfo)
        {
            // 2013-10-09: Have an up to date AlarmInputInfo2 available...
            this.AlarmInputInfo2 = CreateAlarmInputInfo2(this.AlarmInputInfo, null);

            // The wrapped identity.
            inputCtrl.RegisterEventInterface(this);
            // Registration happens before the field is set, so an OnChanged call arriving during
            // construction must not use inputCtrl.
            this.inputCtrl = inputCtrl;
        }

        #region interface ISubDevice
        // ISubDevice interface is implemented in the super class...
        #endregion // interface ISubDevice

        #region interface IAlarmInput
        /** <summary>Get the current state of the ALARM - VI input.</summary>
         */
        public AlarmInputStatus status
        {
            get
            {
                return Converter.Convert(AlarmInputInfo.Status);
            }
        }

        /** <summary>Get the server time when the last status change happened.</summary>
         */
        public DateTime timestamp
        {
            get
            {
                return AlarmInputInfo.TimeStamp;
            }
        }

        /** <summary>Add a toggle event sink. Normally do not notify of initial change.</summary>
         * <remarks>
         * <para>2013-10-09: No "isTriggerInitialValue" support in DCOM interface, so, just forward to add method
         * and ignore that argument...</para>
         * </remarks>
         * <seealso cref="IAlarmInputEventSink.StatusChanged"/>
         */
        public void AddEventSink(IAlarmInputEventSink value)
        {
            stateEvent.Add(value);
        }

        /** <summary>Remove the event sink.</summary>
         * <seealso cref="IAlarmInputEventSink.StatusChanged"/>
         */
        public void RemoveEventSink(IAlarmInputEventSink value)
        {
            stateEvent.Remove(value);
        }

        /** <summary>Text for debugging.</summary>
         * <returns>A string like: AlarmInput_01: ON 20:11:01.714</returns>
         */
        public override string ToString()
        {
            // Millisecond is appended separately because the default DateTime format drops it.
            return string.Format("{0}: {1} {2}.{3:000}", base.ToString(), status, timestamp, timestamp.Millisecond);
        }
        #endregion // interface IAlarmInput

        #region interface AlarmInputInfo2

        /** <summary>Retrieves the alarm input information.</summary>
         */
        public AlarmInputInfo2 AlarmInputInfo2
        {
            get
            {
                return alarmInputInfo2;
            }

            private set
            {
                System.Threading.Interlocked.Exchange(ref alarmInputInfo2, value);
            }
        }

        /// <summary>
        /// Occurs when alarm input info retrieved.
        /// </summary>
        public event EventHandler<SubDeviceChangedEventArgs> AlarmInputInfo2Changed
        {
            add { alarmInputInfo2Changed += value; }
            remove { alarmInputInfo2Changed -= value; }
        }

        private event EventHandler<SubDeviceChangedEventArgs> alarmInputInfo2Changed;
        #endregion // interface AlarmInputInfo2

        #region class AlarmInputInfo
        /** <summary>Retrieves the alarm input information.</summary>
         */
        public AlarmInputInfo AlarmInputInfo
        {
            get
            {
                // The cast holds because the constructor passes an AlarmInputInfo to the base and
                // only this class's setter replaces it.
                return (AlarmInputInfo)this.SubDeviceInfo;
            }

            private set
            {
                this.SubDeviceInfo = value;
            }
        }

        /** <summary>Convert the input info from the interface to a (partial) alarm input info.</summary>
         * <remarks>Note that this method must be called after the id, name, device type have been initialized.
         * </remarks>
         * <param name="inputInfo">The information from CommonInterfaceLib.IInputInfo interface.</param>
         * <returns>The alarm input information.</returns>
         */
        private AlarmInputInfo Convert(IInputInfo inputInfo)
        {
            // Identity fields are copied from the current SubDeviceInfo, so this must run after
            // the base constructor has set it; only time and status come from the callback.
            return new AlarmInputInfo
            {
                Id = SubDeviceInfo.Id,
                Name = SubDeviceInfo.Name,
                DeviceType = SubDeviceInfo.DeviceType,
                Description = SubDeviceInfo.Description,
                TimeStamp = Converter.Convert(inputInfo.TimeStamp),
                Status = Converter.Convert(inputInfo.Status)
            };
        }
        #endregion // class AlarmInputInfo

        #region class AlarmInputInfo2
        /** <summary>Creates 2nd extention to AlarmInputInfoD2 with metadata.</summary>
         * <param name="alarmInputInfo">The original server information for the alarm input.</param>
         * <param name="metadata">Type specific space for metadata, the packaged payload contents...</param>
         */
        private static AlarmInputInfo2 CreateAlarmInputInfo2(AlarmInputInfo alarmInputInfo, Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.Metadata metadata)
        {
            return new AlarmInputInfo2
            {
                Id = alarmInputInfo.Id,
                Name = alarmInputInfo.Name,
                DeviceType = alarmInputInfo.DeviceType,
                Description = alarmInputInfo.Description,
                TimeStamp = alarmInputInfo.TimeStamp,
                Status = alarmInputInfo.Status,
                Metadata = metadata
            };
        }
        #endregion // class AlarmInputInfo2

        #region class Metadata

        /** <summary>Makes a DVR Service type meta data description out of the information returned from DVR
         * Jobserver.</summary>
         * <remarks>
         * <para>2014-04-08: We have identical definition of "background info" in DVRProxy.Core interface and
         * DVRService.DataContracts.</para>
         * </remarks>
         */
        private static Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.Metadata GetMetadata(IInputInfo inputInfo)
        {
            // Only IInputInfo2 carries metadata; a plain IInputInfo or one with null Data yields
            // null.
            var info = inputInfo as IInputInfo2;
            // Have we got meta data with alarm input??
            if (info == null || info.Data == null)
            {
                return null;
            }

            // Must be happy with boxing conversion operations here...
            Object metadata = info.Data;
            // Just in case inheritance treee is polymorphed...
            IVirtualInputRecord virtualInputRecord = metadata as IVirtualInputRecord;
            // The first matching interface wins, so a record implementing several is converted as
            // a virtual input before any data record type.
            if (virtualInputRecord != null)
            {
                return Converter.Convert(virtualInputRecord);
            }

            IATMDataRecord atmDataRecord = metadata as IATMDataRecord;
            if (atmDataRecord != null)
            {
                return Converter.Convert(atmDataRecord);
            }
            ICardReaderRecord cardReaderRecord = metadata as ICardReaderRecord;
            if (cardReaderRecord != null)
            {
                return Converter.Convert(cardReaderRecord);
            }
            IPOSDataRecord posDataRecord = metadata as IPOSDataRecord;
            if (posDataRecord != null)
            {
                return Converter.Convert(posDataRecord);
            }
            IPOSBridgeDataRecord posBridgeDataRecord = metadata as IPOSBridgeDataRecord;
            if (posBridgeDataRecord != null)
            {
                return Converter.Convert(posBridgeDataRecord);
            }

            // Other or no meta data available...
            return null;
        }
        #endregion // class Metadata

        /** <summary> Event notification interface. Notifies when alarm input item or meta item is updated
         * or or else potentially raises an event.</summary>
         * <remarks>
         * <para>Note that changes on metadata, doesn't necessarily produce a change in the timing or
         * status of an alarm input. The DVR-Proxy will always forward all changes with server timestamp.
         * </para>
         * </remarks>
         */
        public void OnChanged(object vStatus)
        {
            // One callback can carry several input states; each is processed in array order and
            // may raise its own events.
            foreach (InputInfo iinfo in (Array)vStatus)
            {
                // The previous state is captured before the replacement so the change test
                // compares old with new.
                AlarmInputInfo oldAlarmInputInfo = this.AlarmInputInfo;
                this.AlarmInputInfo = this.Convert(iinfo);

                // Have we got meta data or not???
                this.AlarmInputInfo2 = CreateAlarmInputInfo2(AlarmInputInfo, GetMetadata(iinfo));

                // Timing or status change...
                if ((oldAlarmInputInfo.Status != AlarmInputInfo.Status) || (oldAlarmInputInfo.TimeStamp != this.timestamp))
                {
                    // Sinks and subscribers are only told of real changes in status or timestamp,
                    // not of repeated identical states.
                    this.NotifySubDeviceChanged(new SubDeviceChangedEventArgs(this.SubDeviceInfo));

                    foreach (var sink in this.stateEvent)
                    {
                        sink.StatusChanged(this, this.status);
                    }
                }

                // Notify the alarm input platform on change or when metadata is present.
                if ((oldAlarmInputInfo.Status != AlarmInputInfo.Status) ||
                    (oldAlarmInputInfo.TimeStamp != this.timestamp) ||
                    (this.AlarmInputInfo2.Metadata != null))
                {
                    EventHandler<SubDeviceChangedEventArgs> handler = alarmInputInfo2Changed;
                    if (handler != null)
                    {
                        handler(this, new SubDeviceChangedEventArgs(AlarmInputInfo2));
                    }
                }
            }
        }

        /** <summary>Clean up.</summary>
         * <remarks>
         * <para>
         * Proper error reporting has been left out from this implementation.
         * </para></remarks>
         */
        protected override void OnDispose()
        {
            try
            {
                // Unregistering can fail when the COM server is already gone; the failure is only
                // logged so base clean-up still runs.
                inputCtrl.UnregisterEventInterface(this);
            }
            catch (Exception ex)
            {
                logger.Instance.WarnFormat("{0}: exception in inputCtrl.UnregisterEventInterface(...) {1}", Name, ex);
            }
			        base.OnDispose();
        }
    }
}
