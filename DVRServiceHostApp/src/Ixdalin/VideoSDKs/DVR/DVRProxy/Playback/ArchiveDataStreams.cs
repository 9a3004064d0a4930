/*
 * Stream selection for archive cursors, built from bits: Video 1, Audio 2, AppData 4. Audio_Video
 * is 1|2 = 3 and Audio_Video_AppData is 1|2|4 = 7, named as combinations.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("26863D04-B794-4C7A-BF07-A4A7E7E77A4B")]
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.ArchiveDataStreams")]
	public enum ArchiveDataStreams
	{
		ArchiveDataStreams_None = 0,
		ArchiveDataStreams_Video = 1,
		ArchiveDataStreams_Audio = 2,
		ArchiveDataStreams_Audio_Video = 3,
		ArchiveDataStreams_AppData = 4,
		ArchiveDataStreams_Audio_Video_AppData = 7
	}
}
