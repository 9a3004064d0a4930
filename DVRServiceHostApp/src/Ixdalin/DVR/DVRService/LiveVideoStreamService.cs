#region Using

using System.Threading;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.DVR.DVRProxyDCOM;

#endregion

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// Video input of a DVRService session, fed by the video input's live stream cache. The
    /// session user's permissions are reported in its VideoInputInfo (a copy, since the proxy's
    /// info is shared by all sessions).
    /// </summary>
    public class LiveVideoStreamService : LiveStreamService
    {
        #region private variables

        private UserPermissions userPermissions;
        private ILiveVideoStream liveStream;

        #endregion

        #region Constructor

        public LiveVideoStreamService(AutoResetEvent notifyEvent, Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice subDevice, UserPermissions userPermissions)
            : base(notifyEvent, subDevice)
        {
            this.userPermissions = userPermissions;
            this.liveStream = ((IVideoInputEx)subDevice).LiveStreamCache;

            SubDeviceInfo subDeviceInfo = this.SubDeviceInfo;
            OnSubDeviceChanged(ref subDeviceInfo);
            this.SubDeviceInfo = subDeviceInfo;
        }

        #endregion

        #region Overrides

        protected override void OnSubscribe(bool subscribe)
        {
            if (subscribe)
            {
                liveStream.LiveVideoStreamEvent += this.OnLiveVideoStream;
            }
            else
            {
                liveStream.LiveVideoStreamEvent -= this.OnLiveVideoStream;
            }
        }

        protected override void OnSubDeviceChanged(ref SubDeviceInfo subDeviceInfo)
        {
            VideoInputInfo info = subDeviceInfo as VideoInputInfo;
            if (info != null)
            {
                subDeviceInfo = new VideoInputInfo()
                {
                    Id = info.Id,
                    Name = info.Name,
                    DeviceType = info.DeviceType,
                    Description = info.Description,
                    TimeStamp = info.TimeStamp,
                    SignalPresence = info.SignalPresence,
                    SignalQuality = info.SignalQuality,
                    RecordingMode = info.RecordingMode,
                    MotionDetection = info.MotionDetection,
                    AudioInputInfo = info.AudioInputInfo,
                    PTZControlInfo = info.PTZControlInfo,
                    EncodingType = info.EncodingType,
                    UserPermissions = userPermissions
                };
            }
        }

        #endregion

        #region Event handling

        private void OnLiveVideoStream(object sender, LiveVideoStreamEventArgs e)
        {
            AddMediaItems(e.ImageItems);
        }

        #endregion
    }
}
