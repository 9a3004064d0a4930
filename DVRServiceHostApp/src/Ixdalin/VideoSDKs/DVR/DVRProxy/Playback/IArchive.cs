/*
 * Declares the COM interface of one recording archive, identified by Id and Name, and serves as
 * the entry point for playback. CreateArchiveCursor opens a cursor for a chosen ArchiveDataStreams
 * set, and GetEventReader finds events. CreateMotionQuery and CreateAppDataQuery start searches
 * whose progress is read through task objects. DeleteRange, ProtectRange and AuthentifyRange act
 * on a From/To time range and also return tasks, while IsUserAuthorizedFor answers for one
 * RestrictedOperation.
 */
using Interop.DVRProxyInterfaces;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("74C383B0-9085-46AB-9B3F-FC2C6A6797B4")]
	[ComImport]
	[TypeIdentifier]
	public interface IArchive
	{
		[DispId(0x60020000)]
		Guid Id
		{
			[DispId(0x60020000)]
			get;
		}

		[DispId(0x60020001)]
		string Name
		{
			[DispId(0x60020001)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(0x60020002)]
		bool IsUserAuthorizedFor([In] RestrictedOperation operation);

		[DispId(0x60020003)]
		bool ArchiveCursorSupportsDataStreams([In] ArchiveDataStreams dataStreams);

		[DispId(0x60020004)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IArchiveCursor CreateArchiveCursor([In] ArchiveDataStreams dataStreams);

		[DispId(0x60020005)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IEventReader GetEventReader();

		[DispId(0x60020006)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IMotionQuery CreateMotionQuery();

		[DispId(0x60020007)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAppDataQuery CreateAppDataQuery();

		[DispId(0x60020008)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ITask DeleteRange([In] DateTime From, [In] DateTime To);

		[DispId(0x60020009)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ITask ProtectRange([In] DateTime From, [In] DateTime To, [In] bool Protect);

		[DispId(0x6002000A)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAuthentifyTask AuthentifyRange([In] DateTime From, [In] DateTime To);

		[DispId(0x6002000B)]
		TimelineItem[] GetTimeLineInfo([In] DateTime From, [In] Granularity Granularity, [In] int ItemCount);

		/// <summary>
		/// The out parameters follow the fields of the Win32 TIME_ZONE_INFORMATION structure: Bias,
		/// StandardName, StandardDate, StandardBias, DaylightName, DaylightDate and DaylightBias.
		/// The two names are marshalled as BSTR.
		/// </summary>
		[DispId(0x6002000C)]
		uint GetLastValidWin32TimeZoneInformation(out int bias, [MarshalAs(UnmanagedType.BStr)] out string standardName, out _SYSTEMTIME standardDate, out int standardBias, [MarshalAs(UnmanagedType.BStr)] out string daylightName, out _SYSTEMTIME daylightDate, out int daylightBias);
	}
}
