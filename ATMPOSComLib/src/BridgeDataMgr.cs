/*
 * Buffers incoming objects in a bounded queue and hands each one to ATMPOSBridges.OnMessage on a
 * dedicated worker thread. Add enqueues under syncRoot and then signals the WorkerThreadEx. That
 * signal is an auto-reset event, so several Adds before the thread wakes produce one run, which is
 * why BridgeDataProc drains the whole queue each time.
 */
using System;
using System.Collections.Generic;

using log4net;

namespace ATMPOSComLib
{
    public class BridgeDataMgr : IDisposable
    {
        /// <summary>
        /// Once 5000 items are waiting, further items are discarded with an info log until the
        /// worker dequeues some.
        /// </summary>
        private const int MAX_DATA_ON_QUEUE = 5000;
        private WorkerThreadEx thread;
        private Queue<object> objectsData = new Queue<object>();
        private ATMPOSBridges ATMPOSBridge;
        private ILog logger;
        private Object syncRoot = new object();

        public BridgeDataMgr(ATMPOSBridges AtmPosBridge)
        {
            logger = LogManager.GetLogger(GetType());
            ATMPOSBridge = AtmPosBridge;
            // A timeout of 0 registers no timeout callback, so BridgeDataProc runs only when
            // Execute signals it.
            thread = new WorkerThreadEx("BridgeDataThread", new System.Threading.WaitCallback(BridgeDataProc), 0);
            thread.Start();
        }

        public void Add(object obj)
        {
            lock (syncRoot)
            {
                if (objectsData.Count < MAX_DATA_ON_QUEUE)
                {
                    objectsData.Enqueue(obj);
                }
                else
                {
                    logger.Info("Add - queue is full, no more data can be added!");
                }
                // Signals even when the item was dropped, so a full queue still gets drained.
                thread.Execute();
            }
        }

        private void BridgeDataProc(Object state)
        {
            bool bOK = true;
            while (bOK)
            {
                object item = null;
                lock (syncRoot)
                {
                    if (objectsData.Count > 0)
                    {
                        item = objectsData.Dequeue();
                    }
                    // The loop ends once a dequeue leaves the queue empty, but the item just taken
                    // is still delivered; anything added later arrives with its own signal and
                    // starts another run.
                    if (objectsData.Count <= 0)
                    {
                        bOK = false;
                    }
                }
                if (null != item)
                {
                    try
                    {
                        if (null != ATMPOSBridge)
                        {
                            ATMPOSBridge.OnMessage(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing sink is logged, and the loop carries on with the next item.
                        logger.ErrorFormat("BridgeDataProc - exception! {0}", ex.Message);
                    }
                }
            }
        }

        public void Dispose()
        {
            if (null != thread)
            {
                thread.Dispose();
            }
        }
    }
}
