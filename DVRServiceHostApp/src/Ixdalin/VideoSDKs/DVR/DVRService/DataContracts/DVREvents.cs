/*
 * Bundles one batch of events: a configuration-changed flag, per-sub-device event lists and live
 * stream media.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class DVREvents
    {
        bool configurationChanged;
        /// <summary>
        /// Neither list is initialized, so a new DVREvents has null lists, and callers must assign
        /// them before adding.
        /// </summary>
        List<SubDeviceEvents> subDeviceEvents;
        List<LiveStreamEvent> liveStreamEvents;

        [DataMember]
        public bool ConfigurationChanged
        {
            get { return configurationChanged; }
            set { configurationChanged = value; }
        }


        [DataMember]
        public List<SubDeviceEvents> SubDeviceEvents
        {
            get { return subDeviceEvents; }
            set { subDeviceEvents = value; }
        }

        [DataMember]
        public List<LiveStreamEvent> LiveStreamEvents
        {
            get { return liveStreamEvents; }
            set { liveStreamEvents = value; }
        }
    }
}
