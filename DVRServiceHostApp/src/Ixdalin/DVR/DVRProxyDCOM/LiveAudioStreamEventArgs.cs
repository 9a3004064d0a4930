using System;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;
using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using CommonInterfacesLib;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Carries live audio items to stream subscribers.
	/// </summary>
	public class LiveAudioStreamEventArgs : EventArgs
	{
		private Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AudioItem[] audioItems;

		public LiveAudioStreamEventArgs( Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AudioItem[] audioItems )
		{
			this.audioItems = audioItems;
		}

		/// <summary>
		/// Wraps a single record as a one-element array.
		/// </summary>
		public LiveAudioStreamEventArgs( IAudioRecord record )
		{
			this.audioItems = new Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AudioItem[1];
			audioItems[0] = Converter.Convert( record );
		}

		public Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AudioItem[] AudioItems
		{
			get { return audioItems; }
		}
	}
}
