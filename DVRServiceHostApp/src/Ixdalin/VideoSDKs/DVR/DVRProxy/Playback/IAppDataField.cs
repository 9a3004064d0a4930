/*
 * Read-write COM view of one application-data field as a name/value pair of BSTR strings. Each
 * getter and setter share one DispId, as a COM property get/put pair, so both accessors must keep
 * the same id.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[ComImport]
	[Guid("8C2B4244-6452-4AA9-81F7-99CB9F5FAED6")]
	[TypeIdentifier]
	public interface IAppDataField
	{
		[DispId(0x60020000)]
		string Name
		{
			[DispId(0x60020000)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(0x60020000)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(0x60020001)]
		string Value
		{
			[DispId(0x60020001)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(0x60020001)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
}
