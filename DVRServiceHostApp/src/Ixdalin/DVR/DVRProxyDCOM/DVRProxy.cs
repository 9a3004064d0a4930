/*
 * Bundles one DVR connection with the archive, sub-device and PTZ control managers, each given
 * this proxy so it can reach the others through its properties. The ConnectionMgr is built first
 * and starts its worker thread at once. Its ResetEvent becomes ConfigurationChanged calls on the
 * registered sinks. The proxy's SyncObject is shared, and ConnectionMgr holds it while handling a
 * reset, so those sink calls run on the worker thread under that lock.
 */
using System;
using System.Collections.Generic;

using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    public class DVRProxy : IDVRProxy, IDisposable
    {
        ConnectionMgr       connectionMgr;
        ArchiveMgr          archiveMgr;
        SubDeviceMgr        subDeviceMgr;
        PTZControlMgr       ptzControlMgr;

        GuidMgr                                         guidMgr = new GuidMgr();

        SyncList<IDVRProxyEventSink>    configurationChangedEvent = new SyncList<IDVRProxyEventSink>();
        object                          syncObject = new object();


        public DVRProxy(UserCredentials userCredentials, string uri)
        {
            connectionMgr = new ConnectionMgr(userCredentials, uri, this);
            archiveMgr    = new ArchiveMgr(this);
            ptzControlMgr = new PTZControlMgr(this);
            subDeviceMgr  = new SubDeviceMgr(this);
            

            // catch connection reset event (due to configuration changes etc.)
            connectionMgr.ResetEvent += new EventHandler(this.OnReset);
        }

        public IConnection Connection { get { return connectionMgr; } }

        public ISubDevice[] SubDevices { get { return subDeviceMgr.SubDevices; } }

        /// <summary>
        /// Builds a new SystemInfo on each read.
        /// </summary>
        public ISystemInfo SystemInfo { get { return new SystemInfo(this); } }

        public void AddEventSink(IDVRProxyEventSink value)
        {
            configurationChangedEvent.Add(value);
        }


        public void RemoveEventSink(IDVRProxyEventSink value)
        {
            configurationChangedEvent.Remove(value);
        }


        public object SyncObject { get { return syncObject; } }

        public ConnectionMgr ConnectionMgr { get { return connectionMgr; } }

        public GuidMgr GuidMgr { get { return guidMgr; } }

        public ArchiveMgr ArchiveMgr { get { return archiveMgr; } }

        public SubDeviceMgr SubDeviceMgr { get { return subDeviceMgr; } }

        internal PTZControlMgr PTZControlMgr { get { return ptzControlMgr; } }


        /// <summary>
        /// Runs on the connection worker thread with SyncObject held, before the reconnect starts.
        /// </summary>
        private void OnReset(object sender, EventArgs e)
        {
            foreach(IDVRProxyEventSink eventSink in configurationChangedEvent)
                eventSink.ConfigurationChanged(this);
        }
        #region IDisposable Members

        public void Dispose()
        {
            // The subclass hook runs before the managers are disposed, and the connection manager,
            // whose thread calls back into this proxy, is disposed last.
            OnDispose();

            this.ArchiveMgr.Dispose();
            this.SubDeviceMgr.Dispose();
            this.ConnectionMgr.Dispose();

        }

        protected virtual void OnDispose()
        {
        }
        #endregion
    }
}
