using System;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;
using JobServerLib;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using AudioInputStatus = Ixdalin.VideoSDKs.DVR.DVRProxy.Live.AudioInputStatus;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Live audio input that receives status callbacks from its COM audio control and passes
	/// changes to sinks.
	/// </summary>
	internal class AudioInput : SubDevice, IAudioInputEx, _IAudioCtrlStatusEvents
	{
		private IAudioCtrl audioCtrl;
		private ILiveStream singletonLiveStream = null;

		private SyncList<IAudioInputEventSink> stateEvent = new SyncList<IAudioInputEventSink>();

		private object syncRoot = new object();

		// ctor
		internal AudioInput( DVRProxy dvrProxy, AudioInputInfo audioInputInfo, IAudioCtrl audioCtrl )
			: base( dvrProxy, audioInputInfo )
		{
			// Registered before storing the control; OnDispose unregisters it.
			audioCtrl.RegisterEventInterfaces( this, null );

			this.audioCtrl = audioCtrl;
		}

		public AudioInputInfo AudioInputInfo
		{
			get { return( (AudioInputInfo)SubDeviceInfo ); }
			private set { SubDeviceInfo = value; }
		}

		public override string ToString()
		{
			return( string.Format( "{0}: {1} {2}.{3:000}", base.ToString(), status, timestamp, timestamp.Millisecond ) );
		}

		private AudioInputInfo Convert( CommonInterfacesLib.IAudioInfo audioInfo )
		{
			AudioInputInfo aii = new AudioInputInfo();
			aii.Id = SubDeviceInfo.Id;
			aii.Name = SubDeviceInfo.Name;
			aii.DeviceType = SubDeviceInfo.DeviceType;
			aii.Description = SubDeviceInfo.Description;
			aii.TimeStamp = Converter.Convert( audioInfo.TimeStamp );
			aii.Status = Converter.Convert( audioInfo.Status );
			return ( aii );
		}

		// IAudioInput

		public AudioInputStatus status
		{
			get { return Converter.Convert( AudioInputInfo.Status ); }
		}

		public DateTime timestamp
		{
			get { return AudioInputInfo.TimeStamp; }
		}

		public ILiveStream LiveStream
		{
			get
			{
				// Returns a new stream on each call, unlike SingletonLiveStream; null when no live
				// image is available.
				ILiveImage5 liveImage = DVRProxy.SubDeviceMgr.LiveImage;
				if( liveImage != null )
				{
					IAudioInfo ai;
					IAudioCtrl audioCtrlTemp;
					liveImage.GetAudioCtrl( DVRProxy.GuidMgr.GetPelvaBexId( this.Id ), out ai, out audioCtrlTemp );
					return( new LiveAudioStream( Name, audioCtrlTemp ) );
				}
				return ( null );
			}
		}

		public void AddEventSink( IAudioInputEventSink value )
		{
			stateEvent.Add( value );
		}

		public void RemoveEventSink( IAudioInputEventSink value )
		{
			stateEvent.Remove( value );
		}

		// IAudioInputEx
		// returns a Singleton
		public ILiveAudioStream SingletonLiveStream
		{
			// Created lazily under the lock so concurrent callers share one cache.
			get
			{
				lock( syncRoot )
				{
					if( singletonLiveStream == null )
						singletonLiveStream = new LiveAudioCache( this.Name, audioCtrl );
					return( (ILiveAudioStream)singletonLiveStream );
				}
			}
		}


		// JobServerLib._IAudioCtrlStatusEvents
		public void OnStatus( object vStatus )
		{
			// Each entry in the array is applied in order, so the last one becomes the current
			// state.
			foreach( CommonInterfacesLib.AudioInfo ai in (Array)vStatus )
			{
				// Keep last state see other NotifySubDeviceChanged call
				AudioInputInfo aiiOld = AudioInputInfo;

				AudioInputInfo = Convert( ai );

				// Sinks hear only about real changes in status or timestamp, not repeated
				// identical reports.
				if( aiiOld.Status != AudioInputInfo.Status || aiiOld.TimeStamp != this.timestamp )
				{
					// Notify Proxy.DataContractInput
					this.NotifySubDeviceChanged( new SubDeviceChangedEventArgs( this.SubDeviceInfo ) );

					// Notify changes (VideoView) Status only
					foreach( IAudioInputEventSink eventSink in stateEvent )
						eventSink.StatusChanged( this, this.status );
				}
			}
		}

		protected override void OnDispose()
		{
			IDisposable disposableLiveStream;
			// The cache is detached under the lock and disposed outside it to avoid holding the
			// lock during disposal.
			lock( syncRoot )
			{
				disposableLiveStream = singletonLiveStream as IDisposable;
				singletonLiveStream = null;
			}
			if( disposableLiveStream != null )
				disposableLiveStream.Dispose();

			// Unregistering may fail when the server is gone; it is only logged so disposal
			// completes.
			try
			{
				audioCtrl.UnregisterEventInterfaces( this, null );
			}
			catch( Exception ex )
			{
				logger.Instance.WarnFormat( "{0}: exception in audioCtrl.UnregisterEventInterface(...) {1}", Name, ex );
			}

			base.OnDispose();
		}
	}
}
