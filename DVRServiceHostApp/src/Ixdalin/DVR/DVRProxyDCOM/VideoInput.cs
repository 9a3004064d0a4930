using System;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;
using JobServerLib;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using VideoInputSignalPresence = Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalPresence;
using VideoInputSignalQuality = Ixdalin.VideoSDKs.DVR.DVRProxy.Live.VideoInputSignalQuality;
using RecordingMode = Ixdalin.VideoSDKs.DVR.DVRProxy.Live.RecordingMode;
using MotionDetection = Ixdalin.VideoSDKs.DVR.DVRProxy.Live.MotionDetection;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Live video input (camera) that receives status callbacks from its COM video control and
	/// passes changes to sinks; also the source of its live streams, its PTZ control and the motion
	/// detector grid size.
	/// </summary>
	internal class VideoInput : SubDevice, IVideoInput, IVideoInputEx, _IVideoCtrlStatusEvents
	{
		private IVideoCtrl videoCtrl;
		private int audioId;
		private bool dome;
		private LiveVideoCache liveStreamCache = null;

		// Last dimensions seen in a picture's motion data (see Converter.Convert(VideoInput, ...)).
		private int detectorCellsDimX;
		private int detectorCellsDimY;

		private SyncList<IVideoInputEventSink> stateEvent = new SyncList<IVideoInputEventSink>();

		private object syncRoot = new object();

		// ctor
		internal VideoInput( DVRProxy dvrProxy, VideoInputInfo videoInputInfo, IVideoCtrl videoCtrl, int audioId, bool dome )
			: base( dvrProxy, videoInputInfo )
		{
			this.audioId = audioId;
			this.dome = dome;

			// Registered before storing the control; OnDispose unregisters it.
			videoCtrl.RegisterEventInterfaces( this, null );

			this.videoCtrl = videoCtrl;
		}

		public VideoInputInfo VideoInputInfo
		{
			get { return( (VideoInputInfo)SubDeviceInfo ); }
			private set { SubDeviceInfo = value; }
		}

		public override string ToString()
		{
			return( string.Format( "{0}: {1} {2} {3} {4} {5}.{6:000}", base.ToString(), SignalPresence, SignalQuality, RecordingMode, MotionDetection, timestamp, timestamp.Millisecond ) );
		}

		/// <summary>
		/// Identity fields are copied from the current SubDeviceInfo; only time and status come
		/// from the callback.
		/// </summary>
		private VideoInputInfo Convert( CommonInterfacesLib.IVideoInfo videoInfo )
		{
			VideoInputInfo vii = new VideoInputInfo();
			vii.Id = SubDeviceInfo.Id;
			vii.Name = SubDeviceInfo.Name;
			vii.DeviceType = SubDeviceInfo.DeviceType;
			vii.Description = SubDeviceInfo.Description;
			vii.TimeStamp = Converter.Convert( videoInfo.TimeStamp );
			vii.SignalPresence = Converter.Convert( videoInfo.Status.signalPresence );
			vii.SignalQuality = Converter.Convert( (CommonInterfacesLib.tVideoSignalQuality)videoInfo.Status.nSignalQuality );
			vii.RecordingMode = Converter.Convert( videoInfo.RecordingMode );
			vii.MotionDetection = Converter.ConvertMotionDetection( videoInfo );
			return ( vii );
		}

		#region IVideoInput

		public VideoInputSignalPresence SignalPresence
		{
			get { return Converter.Convert( VideoInputInfo.SignalPresence ); }
		}

		public VideoInputSignalQuality SignalQuality
		{
			get { return Converter.Convert( VideoInputInfo.SignalQuality ); }
		}

		public RecordingMode RecordingMode
		{
			get { return Converter.Convert( VideoInputInfo.RecordingMode ); }
		}

		public MotionDetection MotionDetection
		{
			get { return Converter.Convert( VideoInputInfo.MotionDetection ); }
		}

		public DateTime timestamp
		{
			get { return VideoInputInfo.TimeStamp; }
		}

		/// <summary>
		/// The audio input recorded with this camera, found by its recorder id among the current
		/// sub-devices; null when there is none.
		/// </summary>
		public IAudioInput AudioInput
		{
			get
			{
				foreach( Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ISubDevice subDevice in DVRProxy.SubDevices )
				{
					IAudioInput audioInput = subDevice as IAudioInput;
					if( audioInput != null && DVRProxy.GuidMgr.GetPelvaBexId( audioInput.Id ) == audioId )
						return( audioInput );
				}
				return ( null );
			}
		}

		/// <summary>
		/// A new control on each call; null for a camera that is no dome or while no dome camera
		/// manager is available.
		/// </summary>
		public IPTZControl PTZControl
		{
			get
			{
				if( dome )
					return( DVRProxy.PTZControlMgr.CreatePTZControl( DVRProxy.GuidMgr.GetPelvaBexId( this.Id ) ) );
				return ( null );
			}
		}

		public ILiveStream LiveStream
		{
			get
			{
				// Returns a new stream on each call, unlike LiveStreamCache; null when no live
				// image is available.
				ILiveImage5 liveImage = DVRProxy.SubDeviceMgr.LiveImage;
				if( liveImage != null )
				{
					JobServerLib.IVideoInfo vi;
					IVideoCtrl videoCtrlTemp;
					liveImage.GetVideoCtrl( DVRProxy.GuidMgr.GetPelvaBexId( this.Id ), out vi, out videoCtrlTemp );
					return( new LiveVideoStream( Name, videoCtrlTemp ) );
				}
				return ( null );
			}
		}

		public void AddEventSink( IVideoInputEventSink value )
		{
			stateEvent.Add( value );
		}

		public void RemoveEventSink( IVideoInputEventSink value )
		{
			stateEvent.Remove( value );
		}

		#endregion

		#region IVideoInputEx

		// returns a Singleton
		public ILiveVideoStream LiveStreamCache
		{
			// Created lazily under the lock so concurrent callers share one cache.
			get
			{
				lock( syncRoot )
				{
					if( liveStreamCache == null )
						liveStreamCache = new LiveVideoCache( this, videoCtrl );
					return( liveStreamCache );
				}
			}
		}

		public int DetectorCellsDimX
		{
			get { return detectorCellsDimX; }
			internal set { detectorCellsDimX = value; }
		}

		public int DetectorCellsDimY
		{
			get { return detectorCellsDimY; }
			internal set { detectorCellsDimY = value; }
		}

		#endregion

		#region JobServerLib._IVideoCtrlStatusEvents

		public void OnStatus( object vStatus )
		{
			// Each entry in the array is applied in order, so the last one becomes the current
			// state.
			foreach( CommonInterfacesLib.IVideoInfo vi in (Array)vStatus )
			{
				// Keep last state see other NotifySubDeviceChanged call
				VideoInputInfo viiOld = VideoInputInfo;
				VideoInputInfo vii = Convert( vi );
				VideoInputInfo = vii;

				bool signalPresenceChanged = viiOld.SignalPresence != vii.SignalPresence;
				bool signalQualityChanged = viiOld.SignalQuality != vii.SignalQuality;
				bool recordingModeChanged = viiOld.RecordingMode != vii.RecordingMode;
				bool motionDetectionChanged = viiOld.MotionDetection != vii.MotionDetection;

				// Sinks hear only about real changes, not repeated identical reports.
				if( signalPresenceChanged || signalQualityChanged || recordingModeChanged || motionDetectionChanged || viiOld.TimeStamp != vii.TimeStamp )
				{
					// Notify Proxy.DataContractInput
					this.NotifySubDeviceChanged( new SubDeviceChangedEventArgs( vii ) );

					// Notify changes (VideoView), each changed property on its own
					foreach( IVideoInputEventSink eventSink in stateEvent )
					{
						if( signalPresenceChanged )
							eventSink.SignalPresenceChanged( this, Converter.Convert( vii.SignalPresence ) );
						if( signalQualityChanged )
							eventSink.SignalQualityChanged( this, Converter.Convert( vii.SignalQuality ) );
						if( recordingModeChanged )
							eventSink.RecordingModeChanged( this, Converter.Convert( vii.RecordingMode ) );
						if( motionDetectionChanged )
							eventSink.MotionDetectionChanged( this, Converter.Convert( vii.MotionDetection ) );
					}
				}
			}
		}

		#endregion

		protected override void OnDispose()
		{
			LiveVideoCache disposableLiveStream;
			// The cache is detached under the lock and disposed outside it to avoid holding the
			// lock during disposal.
			lock( syncRoot )
			{
				disposableLiveStream = liveStreamCache;
				liveStreamCache = null;
			}
			if( disposableLiveStream != null )
				disposableLiveStream.Dispose();

			// Unregistering may fail when the server is gone; it is only logged so disposal
			// completes.
			try
			{
				videoCtrl.UnregisterEventInterfaces( this, null );
			}
			catch( Exception ex )
			{
				logger.Instance.WarnFormat( "{0}: exception in videoCtrl.UnregisterEventInterfaces(...) {1}", Name, ex );
			}

			base.OnDispose();
		}
	}
}
