/*
 * Runs one background thread that waits on a shutdown event, a refresh event and any registered
 * wait handles, and invokes the callback mapped to whichever handle fires. Callbacks may be added,
 * removed or given a timeout while the thread runs; each change sets the refresh event so that Run
 * rebuilds its handle array. Start and Stop create and join the thread under syncRoot and can be
 * repeated. Dispose stops the thread before calling OnDispose.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using System.Diagnostics;

namespace ATMPOSComLib
{
    public class WorkerThread : IDisposable
    {
        private Thread thread;
        private string name;
        /// <summary>
        /// Every change locks this dictionary, and Run takes the same lock while copying keys and
        /// looking up callbacks.
        /// </summary>
        private Dictionary<WaitHandle, WaitCallback> callBacks = new Dictionary<WaitHandle, WaitCallback>();
        private WaitCallback timeoutCallback;
        /// <summary>
        /// -1 equals Timeout.Infinite, so WaitAny never times out until SetTimeoutCallback supplies
        /// another value.
        /// </summary>
        private int timeout = -1;
        private Object syncRoot = new object();

        private ManualResetEvent shutdownEvent = new ManualResetEvent(false);
        private AutoResetEvent refreshEvent = new AutoResetEvent(false);
        /// <summary>
        /// Read only in Start, so changing Priority affects the next thread started, not a running
        /// one.
        /// </summary>
        private ThreadPriority priority = ThreadPriority.Normal;
        public WorkerThread(string name)
        {
            this.name = name;
        }

        public ThreadPriority Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        public void AddCallback(WaitHandle waitHandle, WaitCallback callBack)
        {
            lock (callBacks)
            {
                // Assigning through the indexer replaces the callback for an already registered
                // handle instead of throwing.
                callBacks[waitHandle] = callBack;
                Refresh();
            }
        }

        public void RemoveCallback(WaitHandle waitHandle)
        {
            lock (callBacks)
            {
                callBacks.Remove(waitHandle);
                Refresh();
            }
        }

        public void SetTimeoutCallback(WaitCallback callBack, int timeout)
        {
            lock (callBacks)
            {
                this.timeoutCallback = callBack;
                this.timeout = timeout;
                Refresh();
            }
        }

        private void Refresh()
        {
            refreshEvent.Set();
        }

        public void Start()
        {
            lock (syncRoot)
            {
                if (null == thread)
                {
                    shutdownEvent.Reset();
                    // Run builds its handle array on entry, so a refresh set by callbacks
                    // registered before Start is discarded here.
                    refreshEvent.Reset();
                    thread = new Thread(Run);
                    thread.Name = name;
                    // A background thread does not keep the process alive.
                    thread.IsBackground = true;
                    thread.Priority = Priority;
                    thread.Start();
                }
            }
        }

        public void Stop()
        {
            lock (syncRoot)
            {
                if (null != thread)
                {
                    shutdownEvent.Set();
                    // Blocks until Run returns, which includes waiting for any callback in
                    // progress to finish.
                    thread.Join();
                    // Clearing the field lets a later Start create a fresh thread.
                    thread = null;
                }
            }
        }

        private void Run()
        {
            while ( true )
            {
                WaitHandle[] waitHandles = null;
                lock (callBacks)
                {
                    // Slot 0 always holds shutdownEvent and slot 1 refreshEvent, so index 2 onward
                    // maps to callback handles; with one registered handle the array has 3
                    // entries.
                    waitHandles = new WaitHandle[callBacks.Count + 2];
                    int n = 0;
                    waitHandles[n++] = shutdownEvent;
                    waitHandles[n++] = refreshEvent;
                    foreach (WaitHandle waitHandle in callBacks.Keys)
                    {
                        waitHandles[n++] = waitHandle;
                    }
                }
                while(true)
                {
                    // WaitAny reports the lowest signalled index, so shutdown wins over refresh
                    // and both win over callbacks; when the timeout elapses it returns
                    // WaitHandle.WaitTimeout instead.
                    int n = WaitHandle.WaitAny(waitHandles, timeout, true);
                    // The second check catches a Shutdown set after WaitAny returned another
                    // index, so no callback runs after shutdown.
                    if (0 == n || shutdownEvent.WaitOne(0, true) )
                    {
                        return;
                    }
                    if( 1 == n )
                    {
                        //refreshEvent signaled. Restart waitHandles
                        break;
                    }
                    WaitCallback callBack = null;
                    if (WaitHandle.WaitTimeout == n)
                    {
                        callBack = timeoutCallback;
                    }
                    else
                    {
                        lock (callBacks)
                        {
                            // The lookup happens under the lock, so a callback removed after the
                            // array was built is not found and is skipped.
                            callBacks.TryGetValue(waitHandles[n], out callBack);
                        }
                    }
                    if (null != callBack)
                    {
                        try
                        {
                            // The callback receives this worker as its state argument; an
                            // exception is written to Trace, and the loop keeps waiting.
                            callBack(this);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex);
                        }
                    }
                }
            }
        }

        public bool IsShuttingdown
        {
            get
            {
                return shutdownEvent.WaitOne(0, true);
            }
        }

        public void Shutdown()
        {
            // Unlike Stop, this only signals: it neither waits for the thread nor clears the
            // field, so a later Start creates no new thread.
            shutdownEvent.Set();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Stop();
            // OnDispose runs after the thread has stopped, so subclasses can release handles
            // without racing Run.
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
        #endregion
    }
}
