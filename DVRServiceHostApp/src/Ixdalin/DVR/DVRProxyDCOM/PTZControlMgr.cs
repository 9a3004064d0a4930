/*
 * Ties dome camera access to the proxy's connection life cycle. On each connect attempt it fetches
 * the dome camera manager and keeps it, and on connection checks it forwards the check.
 * CreatePTZControl builds controls from whatever manager the last connect stored.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using DomeCameraUnitLib;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    internal class PTZControlMgr
    {
        private DVRProxy dvrProxy;
        private IDomeCameraManager ptzControlMgr;

        internal PTZControlMgr(DVRProxy dvrProxy)
        {
            this.dvrProxy = dvrProxy;
            this.dvrProxy.ConnectionMgr.ConnectingEvent += new CancelEventHandler(this.OnConnecting);
            this.dvrProxy.ConnectionMgr.CheckConnectionEvent += new CancelEventHandler(this.OnCheckConnection);
        }

        internal PTZControl CreatePTZControl(int id)
        {
            // Reading the field once into a local keeps the null check and the call on the same
            // manager if a reconnect replaces it meanwhile.
            IDomeCameraManager ptzControlMgr = this.ptzControlMgr;
            if (ptzControlMgr == null)
            {
                return null;
            }
            // The id is cast to uint, so -1 becomes 4294967295.
            return new PTZControl(ptzControlMgr.CreateDomeCamera((uint) id, 0));
        }

        private void OnCheckConnection(object sender, CancelEventArgs e)
        {
            IDomeCameraManager ptzControlMgr = this.ptzControlMgr;
            if (ptzControlMgr != null)
            {
                ptzControlMgr.CheckConnection();
            }
        }

        private void OnConnecting(object sender, CancelEventArgs e)
        {
            IDomeCameraManager ptzControlMgr = (IDomeCameraManager)this.dvrProxy.ConnectionMgr.GetInterface(typeof(IDomeCameraManager));
            // A missing manager cancels the connection except on BVMS_1_0, where the manager is
            // stored as null and CreatePTZControl then returns null.
            if ((ptzControlMgr == null) && (this.dvrProxy.ConnectionMgr.Version != DVRVersion.BVMS_1_0))
            {
                Trace.WriteLine("DomeCameraUnit not available");
                e.Cancel = true;
            }
            this.ptzControlMgr = ptzControlMgr;
        }
    }
}
