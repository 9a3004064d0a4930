/*
 * Serves an alarm input over a per-session WCF service. It reuses the event buffering and
 * notification of SubDeviceService, but listens for AlarmInputInfo2Changed instead of
 * SubDeviceChanged. The constructors only forward to the base, and the overridden SubDevice setter
 * swaps the subscription and seeds SubDeviceInfo from AlarmInputInfo2.
 */
#region Using

using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using Ixdalin.DVR.DVRProxyDCOM;

#endregion

namespace Ixdalin.DVR.DVRService
{
    #region Using
    using System.ServiceModel;
    using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
    using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
    #endregion

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class AlarmInput2Service : SubDeviceService
    {
        #region Constructor

        public AlarmInput2Service()
            :this(typeof(AlarmInput2Service).Name)
        {
        }

        public AlarmInput2Service(string instanceName)
            : base(instanceName)
        {
        }

        public AlarmInput2Service(System.Threading.AutoResetEvent notifyEvent, Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice subDevice)
            : base(notifyEvent, subDevice)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only the setter is overridden, and the getter comes from the base. The base constructor
        /// and OnDispose both assign SubDevice, so this override also runs there, and disposal
        /// unsubscribes AlarmInputInfo2Changed.
        /// </summary>
        protected override ISubDeviceEx SubDevice
        {
            set
            {
                lock (this.SyncRoot)
                {
                    if (!ReferenceEquals(this.subDevice, value))
                    {
                        // A non-null device that does not implement IAlarmInputEx makes these
                        // casts throw InvalidCastException, while null simply casts to null.
                        var oldAlarmInput = (IAlarmInputEx)this.subDevice;
                        if (oldAlarmInput != null)
                        {
                            oldAlarmInput.AlarmInputInfo2Changed -= this.SubDeviceChanged;
                        }

                        var newAlarmInput = (IAlarmInputEx)value;
                        this.subDevice = value;
                        if (newAlarmInput != null)
                        {
                            newAlarmInput.AlarmInputInfo2Changed += this.SubDeviceChanged;
                            this.SubDeviceInfo = newAlarmInput.AlarmInputInfo2;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
