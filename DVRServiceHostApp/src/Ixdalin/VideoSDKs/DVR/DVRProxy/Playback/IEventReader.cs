/*
 * Finds timestamps of one EventType relative to a reference time, forward with GetNextEvent or
 * backward with GetPreviousEvent. Each returns a bool beside the out timestamp.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[ComImport]
	[Guid("30AD88C4-CE43-4D0B-BDC1-88A1872CF8D9")]
	[TypeIdentifier]
	public interface IEventReader
	{
		[DispId(0x60020000)]
		bool GetNextEvent([In] EventType EventType, [In] DateTime referenceTimestamp, out DateTime resultTimestamp);

		[DispId(0x60020001)]
		bool GetPreviousEvent([In] EventType EventType, [In] DateTime referenceTimestamp, out DateTime resultTimestamp);
	}
}
