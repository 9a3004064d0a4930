/*
 * Application-data search returned by IArchive.CreateAppDataQuery. GetFieldNames lists field
 * names, and Execute takes AppDataField values plus a From/To time range and returns an
 * IAppDataQueryTask.
 */
using Interop.DVRProxyInterfaces;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[ComImport]
	[Guid("0BB9FF99-D185-44EF-8586-3D7764D9B4FC")]
	[TypeIdentifier]
	public interface IAppDataQuery
	{
		[DispId(0x60020000)]
		string[] GetFieldNames();

		[DispId(0x60020001)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAppDataQueryTask Execute([In] AppDataField[] Fields, [In] DateTime From, [In] DateTime To);
	}
}
