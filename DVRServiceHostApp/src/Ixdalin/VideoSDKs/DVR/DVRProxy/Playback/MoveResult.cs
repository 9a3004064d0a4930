/*
 * Outcome of IArchiveCursor moves: Succeeded 0, EndOfStream 1, Error 2. A default MoveResult
 * therefore reads as Succeeded.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("3FEAE2A9-D296-4310-9842-B9F1F9C6C015")]
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.MoveResult")]
	public enum MoveResult
	{
		MoveResult_Succeeded,
		MoveResult_EndOfStream,
		MoveResult_Error
	}
}
