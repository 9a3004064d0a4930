/*
 * Specializes WorkerThread for a single callback triggered by Execute through an auto-reset event,
 * so signals made before the thread wakes collapse into one callback run. A positive timeout also
 * runs the same callback whenever that interval passes without a signal.
 */
using System.Threading;

namespace ATMPOSComLib
{
    public class WorkerThreadEx : WorkerThread
    {
        private AutoResetEvent syncEvent = new AutoResetEvent(false);

        public WorkerThreadEx(string name, WaitCallback callBack, int timeout)
            : base(name)
        {
            AddCallback(syncEvent, callBack);
            if (0 < timeout)
            {
                SetTimeoutCallback(callBack, timeout);
            }
        }

        public void Execute()
        {
            // Skipped once shutdown is signalled, because Run returns without serving it.
            if (!IsShuttingdown)
            {
                syncEvent.Set();
            }
        }

        protected override void OnDispose()
        {
            RemoveCallback(syncEvent);
        }
    }
}
