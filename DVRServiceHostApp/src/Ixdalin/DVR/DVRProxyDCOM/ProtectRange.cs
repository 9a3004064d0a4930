/*
 * Presents an archive protect-range job as a pollable task, keeping its own status alongside the
 * job's progress.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
    using DBServerLib;

    internal class ProtectRange : ITask
    {
        private IProtectRange2 protectRange;
        private TaskStatus taskStatus;

        internal ProtectRange(IProtectRange2 protectRange)
        {
            this.protectRange = protectRange;
            this.taskStatus = TaskStatus.TaskStatus_Pending;
        }

        public void Cancel()
        {
            this.protectRange.Cancel();
            // A task that has already completed or failed keeps that status, though the job is
            // still asked to cancel.
            if ((this.taskStatus != TaskStatus.TaskStatus_Completed) && (this.taskStatus != TaskStatus.TaskStatus_Error))
            {
                this.taskStatus = TaskStatus.TaskStatus_Cancelled;
            }
        }

        /// <summary>
        /// Reports the status after this poll.
        /// </summary>
        public void GetStatus(out TaskStatus status, out int progress)
        {
            progress = 0;
            uint progress2;
            // A failed poll marks Error from any prior status, even Cancelled or Completed.
            if (!this.protectRange.GetStatus(out progress2))
            {
                this.taskStatus = TaskStatus.TaskStatus_Error;
            }
            else if ((this.taskStatus == TaskStatus.TaskStatus_Pending) && (progress2 == 100))
            {
                // Only a pending task becomes Completed at 100 percent, so a cancelled task that
                // reaches 100 stays Cancelled.
                this.taskStatus = TaskStatus.TaskStatus_Completed;
            }
            progress = (int) progress2;
            status = this.taskStatus;
        }
    }
}
