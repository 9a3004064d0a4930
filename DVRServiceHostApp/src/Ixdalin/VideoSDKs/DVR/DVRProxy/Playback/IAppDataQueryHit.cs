/*
 * One result of an application-data query: the From and To times of the hit and its AppDataField
 * values. IAppDataQueryTask.GetHits returns these in arrays.
 */
using Interop.DVRProxyInterfaces;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[ComImport, TypeIdentifier]
	[Guid("78EFE244-0F77-4EFF-9F71-00285A4AB57C")]
	public interface IAppDataQueryHit
	{
		[DispId(0x60020000)]
		DateTime From
		{
			[DispId(0x60020000)]
			get;
		}

		[DispId(0x60020001)]
		DateTime To
		{
			[DispId(0x60020001)]
			get;
		}

		[DispId(0x60020002)]
		AppDataField[] Fields
		{
			[DispId(0x60020002)]
			get;
		}
	}
}
