/*
 * Outcome states of a task; None, the zero value, is the default.
 */
namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
	public enum TaskStatus
	{
		None,
		Pending,
		Cancelled,
		Completed,
		Error,
		InvalidArgument
	}
}
