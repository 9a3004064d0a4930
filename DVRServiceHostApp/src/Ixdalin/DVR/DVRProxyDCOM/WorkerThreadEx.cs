/*
 * Worker thread whose one callback is registered on a private auto-reset event and, when timeout
 * is positive, also as a timeout callback; SyncEvent exposes that event so callers can signal it.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using System.Threading;
    using ATMPOSComLib;

    //----------------------------------------------------------------------------

    internal class WorkerThreadEx : WorkerThread
    {
        /// <summary>
        /// Starts unsignalled; an AutoResetEvent resets after releasing one waiter, so each Set
        /// wakes at most one wait.
        /// </summary>
        private AutoResetEvent syncEvent = new AutoResetEvent(false);

        internal WorkerThreadEx(string name, WaitCallback callBack, int timeout)
            : base(name)
        {
            AddCallback(syncEvent, callBack);
            // A timeout of zero or less registers no timeout callback, leaving only the event
            // registration.
            if (timeout > 0)
            {
                SetTimeoutCallback(callBack, timeout);
            }
        }

        public AutoResetEvent SyncEvent
        {
            get
            {
                return syncEvent;
            }
        }
    }
}
