#region Using

using System.Threading;
using Ixdalin.DVR.DVRProxyDCOM;

#endregion

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// Audio input of a DVRService session, fed by the audio input's singleton live stream.
    /// </summary>
    public class LiveAudioStreamService : LiveStreamService
    {
        #region private variables

        private ILiveAudioStream liveStream;

        #endregion

        #region Constructor

        public LiveAudioStreamService(AutoResetEvent notifyEvent, Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice subDevice)
            : base(notifyEvent, subDevice)
        {
            this.liveStream = ((IAudioInputEx)subDevice).SingletonLiveStream;
        }

        #endregion

        #region Overrides

        protected override void OnSubscribe(bool subscribe)
        {
            if (subscribe)
            {
                liveStream.LiveAudioStreamEvent += this.OnLiveAudioStream;
            }
            else
            {
                liveStream.LiveAudioStreamEvent -= this.OnLiveAudioStream;
            }
        }

        #endregion

        #region Event handling

        private void OnLiveAudioStream(object sender, LiveAudioStreamEventArgs e)
        {
            AddMediaItems(e.AudioItems);
        }

        #endregion
    }
}
