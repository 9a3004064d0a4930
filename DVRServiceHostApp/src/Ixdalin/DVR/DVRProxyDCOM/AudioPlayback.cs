using System;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
using DBServerLib;
using CommonInterfacesLib;
using Playback = Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Playback cursor that yields audio only, reading records from the audio archive.
	/// </summary>
	internal class AudioPlayback : PlaybackBase<Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AudioItem>, Playback.IArchiveCursor
	{
		private IAudioArchive audioArchive;

		internal AudioPlayback( IAudioArchive audioArchive )
			: base( audioArchive )
		{
			this.audioArchive = audioArchive;
			// Fetches records in batches of 20.
			SetItemCount( 20 );
		}

		public override Playback.ArchiveDataStreams SelectedDataStreams
		{
			get { return( Playback.ArchiveDataStreams.ArchiveDataStreams_Audio ); }
		}


		/// <summary>
		/// Null records mean nothing was returned; each element must be an IAudioRecord or the cast
		/// throws.
		/// </summary>
		protected override IItem[] ConvertToItems( object records )
		{
			if( records != null )
			{
				object[] recordsList = (object[])records;
				IAudioItem[] items = new IAudioItem[recordsList.Length];
				for( int i = 0; i < recordsList.Length; i++ )
					items[i] = new AudioItem( (IAudioRecord)recordsList[i] );
				return( items );
			}
			return( null );
		}

		protected override Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AudioItem[] Convert( object records )
		{
			return( Converter.ConvertAudioRecords( (object[])records ) );
		}

		protected override int GetItemCount()
		{
			return( audioArchive.ItemCount );
		}

		protected override void SetItemCount( int itemCount )
		{
			audioArchive.ItemCount = itemCount;
		}
	}
}
