/*
 * Record kind passed out by IAuthentifyTask.GetManipulated, numbered implicitly from Undefined 0
 * to Alarms 4. Reordering members would change the integers exchanged with COM.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("32A30D3D-5327-4A0D-8F3B-EB28F36BB3A3")]
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.RecType")]
	public enum RecType
	{
		RecType_Undefined,
		RecType_Video,
		RecType_Audio,
		RecType_AppData,
		RecType_Alarms
	}
}
