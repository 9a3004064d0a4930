/*
 * State passed out by GetStatus on ITask and IQueryTask: None 0, Pending 1, Cancelled 2, Completed
 * 3, Error 4. A default value reads as None, not Pending.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Playback
{
	[Guid("37F53A42-A659-4FD4-81C9-4C531EDC3B05")]
	[TypeIdentifier("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus")]
	public enum TaskStatus
	{
		TaskStatus_None,
		TaskStatus_Pending,
		TaskStatus_Cancelled,
		TaskStatus_Completed,
		TaskStatus_Error
	}
}
