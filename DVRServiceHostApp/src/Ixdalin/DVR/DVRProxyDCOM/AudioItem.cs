using System;
using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using AudioComprType = Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.AudioComprType;
using AudioSampleType = Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.AudioSampleType;
using CommonInterfacesLib;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Wraps one recorded audio sample; the payload is copied out on each read.
	/// </summary>
	public class AudioItem : Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IAudioItem
	{
		private IAudioRecord record;

		internal AudioItem( IAudioRecord record )
		{
			this.record = record;
		}

		public byte[] AudioData
		{
			get
			{
				if( record != null )
				{
					// A zero SampleSize makes samples[0] throw IndexOutOfRangeException.
					byte[] samples = new byte[record.SampleSize];
					record.CopySample( ref samples[0] );
					return( samples );
				}
				return( null );
			}
		}

		public AudioComprType ComprType
		{
			get { return Converter.Convert( record.EncodingMethod ); }
		}

		public bool IsKeyItem
		{
			// Audio items are never key items.
			get { return( false ); }
		}

		public ItemType ItemType
		{
			get { return( ItemType.ItemType_Audio ); }
		}

		public AudioSampleType SampleType
		{
		 	get { return ( Converter.Convert( record.SampleParameters ) ); }
		}

		public DateTime timestamp
		{
			get { return( Converter.Convert( record.TimeStamp ) ); }
		}

		public override string ToString()
		{
			return( string.Format( "AudioItem {0}.{1:000} size={2} {3}", timestamp, timestamp.Millisecond,
				AudioData != null ? AudioData.Length : 0, ComprType ) );
		}
	}
}
