/*
 * Exposes a server delete-range job as an ITask whose status is kept locally and advanced by
 * polling. The status starts Pending. GetStatus asks the server for progress and moves the status
 * to Completed or Error, while Cancel forwards the request and marks the task Cancelled unless it
 * has already finished.
 */
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    class DeleteRange : ITask
    {
        DBServerLib.IDeleteRange    deleteRange;
        TaskStatus                  taskStatus;

        internal DeleteRange(DBServerLib.IDeleteRange deleteRange)
        {
            this.deleteRange = deleteRange;
            taskStatus       = TaskStatus.TaskStatus_Pending;
        }


        #region ITask Members

        public void Cancel()
        {
            deleteRange.Cancel();

            // A later poll can still turn Cancelled into Error, but a progress of 100 no longer
            // yields Completed, because that needs Pending.
            if(taskStatus != TaskStatus.TaskStatus_Completed && taskStatus != TaskStatus.TaskStatus_Error)
                taskStatus = TaskStatus.TaskStatus_Cancelled;
        }

        /// <summary>
        /// Returns the status after this poll; progress is the raw server value, with 100 meaning
        /// done.
        /// </summary>
        public void GetStatus(out TaskStatus status, out int progress)
        {
            progress = 0;

            uint    progressUInt;
            // A false return from the server marks Error whatever the earlier status was, even
            // Completed.
            if(!deleteRange.GetStatus(out progressUInt))
            {
                taskStatus = TaskStatus.TaskStatus_Error;
            }
            else if (taskStatus == TaskStatus.TaskStatus_Pending && progressUInt == 100)
            {
                taskStatus = TaskStatus.TaskStatus_Completed;
            }

            progress = (int) progressUInt;
            status   = taskStatus;

        }

        #endregion
    }
}
