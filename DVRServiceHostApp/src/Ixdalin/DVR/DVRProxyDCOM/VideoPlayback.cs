using System;
using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
using DBServerLib;
using CommonInterfacesLib;
using Playback = Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Playback cursor that yields video only, reading pictures from the video archive; while
	/// KeyItemsOnly is set the archive delivers key frames (I-frames) only.
	/// </summary>
	internal class VideoPlayback : PlaybackBase<Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.ImageItem>, Playback.IArchiveCursor
	{
		// Receives the motion detector dimensions of the converted pictures.
		private VideoInput videoInput;
		private IVideoArchive2 videoArchive;

		internal VideoPlayback( VideoInput videoInput, IVideoArchive2 videoArchive )
			: base( videoArchive )
		{
			this.videoInput = videoInput;
			this.videoArchive = videoArchive;
		}

		public override Playback.ArchiveDataStreams SelectedDataStreams
		{
			get { return( Playback.ArchiveDataStreams.ArchiveDataStreams_Video ); }
		}

		/// <summary>
		/// Null records mean nothing was returned; each element must be an IPictureRecord or the
		/// cast throws.
		/// </summary>
		protected override IItem[] ConvertToItems( object records )
		{
			if( records != null )
			{
				object[] recordsList = (object[])records;
				IImageItem[] items = new IImageItem[recordsList.Length];
				for( int i = 0; i < recordsList.Length; i++ )
					items[i] = new ImageItem( (IPictureRecord)recordsList[i] );
				return( items );
			}
			return( null );
		}

		protected override Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.ImageItem[] Convert( object records )
		{
			return( Converter.ConvertPictureRecords( videoInput, (object[])records ) );
		}

		// A batch of video is counted in GOPs rather than in single items.
		protected override int GetItemCount()
		{
			return( videoArchive.GopCount );
		}

		protected override void SetItemCount( int itemCount )
		{
			videoArchive.GopCount = itemCount;
		}

		/// <summary>
		/// The archive does the filtering, so the following moves return key frames only while
		/// the flag is set.
		/// </summary>
		protected override void SetKeyItemsOnly( bool value )
		{
			videoArchive.SetIFrameOnly( value );
			base.SetKeyItemsOnly( value );
		}
	}
}
