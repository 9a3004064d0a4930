/*
 * Base for live media streams: it owns a named worker thread whose callback is the subclass's
 * GetLiveStream, a Subscribe flag that gates that polling, and a list of ILiveStreamEventSink
 * receivers. Subclasses turn device records into items and pass them to LiveStreamEvent, which
 * delivers them to each sink and signals the worker again. Turning Subscribe on signals the worker
 * at once. Dispose stops the signalling, disposes the thread and then calls OnDispose for subclass
 * cleanup.
 */
using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;
using System;
using System.Collections.Generic;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    internal abstract class LiveStream : Ixdalin.VideoSDKs.DVR.DVRProxy.Live.ILiveStream, IDisposable
    {
        protected InstanceLogger<LiveStream> logger;
        protected string name;
        private bool subscribed;
        private WorkerThreadEx thread;
        private bool keyItemsOnly;
        private bool disposed;

        protected object syncRoot = new object();
        protected SyncList<ILiveStreamEventSink> liveStreamEvent = new SyncList<ILiveStreamEventSink>();
        
        internal LiveStream(string name)
        {
            this.name = name;
            logger = new InstanceLogger<LiveStream>(name);
            thread = new WorkerThreadEx(name + ": live stream thread", GetLiveStream, 10000);
            thread.Start();
        }

        public bool Subscribe
        {
            get { return subscribed; }
            set
            {
                // LiveVideoCache holds this same syncRoot around its event accessors when it sets
                // Subscribe; Monitor locks are re-entrant, so that nested lock does not block.
                lock (syncRoot)
                {
                    if (subscribed != value)
                    {
                        if (logger.Instance.IsDebugEnabled)
                        {
                            logger.Instance.DebugFormat("{0}: subscribe {1}", name, value);
                        }
                        subscribed = value;
                        SetRequest();
                    }
                }
            }
        }

        public bool KeyItemsOnly
        {
            get
            {
                return keyItemsOnly;
            }
            set
            {
                // Unlike Subscribe, this setter takes no lock and signals nothing; LiveVideoStream
                // picks up the new value on its next GetLiveStream pass.
                if (keyItemsOnly != value)
                {
                    if (logger.Instance.IsDebugEnabled)
                    {
                        logger.Instance.DebugFormat("{0}: keyItemsOnly {1}", name, value);
                    }
                    keyItemsOnly = value;
                }
            }
        }

        public virtual void AddEventSink(ILiveStreamEventSink value)
        {
            liveStreamEvent.Add(value);
        }

        public virtual void RemoveEventSink(ILiveStreamEventSink value)
        {
            liveStreamEvent.Remove(value);
        }

        #region WorkerThreadEx handling

        protected void SetRequest()
        {
            // The disposed check stops the thread from being signalled once Dispose has begun
            // disposing it.
            if (Subscribe && !disposed)
            {
                thread.SyncEvent.Set();
            }
        }

        protected abstract void GetLiveStream(object state);

        #endregion

        protected void LiveStreamEvent(Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts.IItem[] items)
        {
            if (Subscribe)
            {
                // This loop runs over a snapshot copy, so a sink that is added or removed inside
                // NewItemsArrived does not change the current pass.
                foreach (var eventListener in liveStreamEvent)
                {
                    eventListener.NewItemsArrived(this, items);
                }
                SetRequest();
            }
        }

        public void Dispose()
        {
            logger.Dispose();

            // The flag is set before the thread is disposed, so a concurrent SetRequest stops
            // signalling it.
            disposed = true;

            thread.Dispose();

            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
    }
}
