using System;
using System.Text;

using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using SubDeviceType = Ixdalin.VideoSDKs.DVR.DVRProxy.Core.SubDeviceType;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    /// <summary>
    /// Base for proxy sub-devices; identity, name and type are always read from the current
    /// SubDeviceInfo, so replacing that object changes what every property reports.
    /// </summary>
    internal abstract class SubDevice : ISubDeviceEx
    {
        private SubDeviceInfo subDeviceInfo;
        private DVRProxy dvrProxy;
        protected InstanceLogger<SubDevice> logger;

        internal SubDevice(DVRProxy dvrProxy, SubDeviceInfo subDeviceInfo)
        {
            this.dvrProxy = dvrProxy;
            this.subDeviceInfo = subDeviceInfo;

            // Name reads subDeviceInfo, so both fields must be assigned before the logger is
            // created.
            logger = new InstanceLogger<SubDevice>(Name);
        }

        public Guid Id
        {
            get
            {
                return subDeviceInfo.Id;
            }
        }

        public SubDeviceType DeviceType
        {
            get
            {
                return Converter.Convert(subDeviceInfo.DeviceType);
            }
        }

        public string Name
        {
            get
            {
                return subDeviceInfo.Name;
            }
        }

        public string Description
        {
            get
            {
                return subDeviceInfo.Description;
            }
        }

        public IServiceFactory Factory
        {
            get
            {
                // Wegen der Host-Versorgung im Sub-Device Type...
                return new ServiceFactory(this);
            }
        }

        public SubDeviceInfo SubDeviceInfo
        {
            get
            {
                return subDeviceInfo;
            }

            protected set
            {
                // Swapped atomically because COM callbacks can replace the info while other
                // threads read the properties.
                System.Threading.Interlocked.Exchange(ref subDeviceInfo, value);
            }
        }

        // 2014-03-13: Register interest for Alarm Inputs, VCAs, ...
        public event EventHandler<SubDeviceChangedEventArgs> SubDeviceChanged
        {
            add { subDeviceChanged += value; }
            remove { subDeviceChanged -= value; }
        }

        private event EventHandler<SubDeviceChangedEventArgs> subDeviceChanged;

        /// <summary>
        /// Returns an instance of the DVR-Proxy that created this sub-device.
        /// </summary>
        public DVRProxy DVRProxy
        {
            get
            {
                return dvrProxy;
            }
        }

        // 2014-03-13: Post Device State Change....
        protected void NotifySubDeviceChanged(SubDeviceChangedEventArgs args)
        {
            if (logger.Instance.IsDebugEnabled)
            {
                logger.Instance.Debug(ToString());
            }

            // The delegate is copied to a local so an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            EventHandler<SubDeviceChangedEventArgs> handler = subDeviceChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}", Name);
        }

        /// <summary>
        /// Clean-up that is part of the DVR-Proxy Dispose pattern. Beware: This is NOT an implementation of the
        /// actual Dispose pattern.
        /// NOTE: Override method for special implementations in subtypes of SubDevice.
        /// </summary>
        public void Dispose()
        {
            // The logger is disposed before OnDispose runs, so overrides should not rely on it
            // still being usable.
            logger.Dispose();
            OnDispose();
        }

        /** <summary>Dispose pattern method for implicit clean up in sub-device implementation.</summary>
	    */
        protected virtual void OnDispose()
        {
        }
    }
}
