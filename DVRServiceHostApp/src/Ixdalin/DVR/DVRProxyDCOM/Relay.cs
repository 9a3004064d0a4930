/*
 * Represents one relay output as a sub device whose state comes from input-control change events.
 * The same control object both switches the relay and serves as the event source, so it must
 * implement both interfaces. Incoming status arrays update the stored RelayInfo, and real changes
 * go to the base change notification and to each registered sink.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;
    using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
    using RelayStatus = Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RelayStatus;
    using CommonInterfacesLib;
    using JobServerLib;
    using System;
    using System.Collections.Generic;

    internal class Relay : SubDevice, IRelay, ISubDevice, _IInputCtrlEvents
    {
        private IInputCtrl inputCtrl;
        private IOutputCtrl relayCtrl;
        /// <summary>
        /// Holds the sinks registered through AddEventSink; each receives StatusChanged on every
        /// detected change.
        /// </summary>
        private SyncList<IRelayEventSink> stateEvent = new SyncList<IRelayEventSink>();

        internal Relay(DVRProxy dvrProxy, RelayInfo relayInfo, IInputCtrl inputCtrl) : base(dvrProxy, relayInfo)
        {
            inputCtrl.RegisterEventInterface(this);
            // This cast throws InvalidCastException when the control does not implement
            // IOutputCtrl.
            this.relayCtrl = (IOutputCtrl) inputCtrl;
            this.inputCtrl = inputCtrl;
        }

        /// <summary>
        /// Builds a new info that keeps id, name, type and description from the current sub device
        /// info and takes timestamp and status from the event.
        /// </summary>
        private RelayInfo Convert(IInputInfo inputInfo)
        {
            return new RelayInfo { 
                Id = base.SubDeviceInfo.Id, 
                Name = base.SubDeviceInfo.Name, 
                DeviceType = base.SubDeviceInfo.DeviceType, 
                Description = base.SubDeviceInfo.Description, 
                TimeStamp = Converter.Convert(inputInfo.TimeStamp), 
                Status = Converter.ConvertToRelayStatus(inputInfo.Status) 
            };
        }

        void _IInputCtrlEvents.OnChanged(object vStatus)
        {
            foreach (InputInfo info in (Array) vStatus)
            {
                // The previous info is kept before replacement, so each array entry is compared
                // with the state before it; a later entry is compared with the earlier entry's
                // result.
                RelayInfo relayInfo = this.RelayInfo;
                this.RelayInfo = this.Convert(info);
                // Either a new status or a new timestamp counts as a change, so a repeated report
                // with the same status but a later timestamp still notifies.
                if ((relayInfo.Status != this.RelayInfo.Status) || (relayInfo.TimeStamp != this.timestamp))
                {
                    base.NotifySubDeviceChanged(new SubDeviceChangedEventArgs(base.SubDeviceInfo));
                    foreach (IRelayEventSink sink in this.stateEvent)
                    {
                        sink.StatusChanged(this, this.status);
                    }
                }
            }
        }

        public void AddEventSink(IRelayEventSink value)
        {
            this.stateEvent.Add(value);
        }

        protected override void OnDispose()
        {
            try
            {
                // A failure to unregister is only logged, so base disposal still runs.
                this.inputCtrl.UnregisterEventInterface(this);
            }
            catch (Exception exception)
            {
                logger.Instance.WarnFormat("{0}: exception in relayCtrl.UnregisterEventInterface(...) {1}", base.Name, exception);
            }
            base.OnDispose();
        }

        public void RemoveEventSink(IRelayEventSink value)
        {
            this.stateEvent.Remove(value);
        }

        public void SwitchOff()
        {
            IOutputCtrl relayCtrl = this.relayCtrl;
            if (relayCtrl != null)
            {
                relayCtrl.Deactivate();
            }
        }

        public void SwitchOn()
        {
            IOutputCtrl relayCtrl = this.relayCtrl;
            if (relayCtrl != null)
            {
                relayCtrl.Activate();
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1} {2}.{3:000}", new object[] { base.ToString(), this.status, this.timestamp, this.timestamp.Millisecond });
        }

        public RelayStatus status
        {
            get
            {
                // Status is converted from the stored info on each read, so it follows the latest
                // event.
                return Converter.Convert(this.RelayInfo.Status);
            }
        }

        public RelayInfo RelayInfo
        {
            get
            {
                return (RelayInfo) base.SubDeviceInfo;
            }
            private set
            {
                base.SubDeviceInfo = value;
            }
        }

        public DateTime timestamp
        {
            get
            {
                return this.RelayInfo.TimeStamp;
            }
        }
    }
}
