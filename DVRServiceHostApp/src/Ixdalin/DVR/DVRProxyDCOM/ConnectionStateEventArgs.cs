/*
 * Carries the ConnectionState that ConnectionMgr passes to ConnectionStateEvent handlers. It is
 * fixed at construction, so every handler of one raise sees the same value.
 */
using System;

using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    public class ConnectionStateEventArgs : EventArgs
    {
        ConnectionState     connectionState;

        public ConnectionStateEventArgs(ConnectionState connectionState)
        {
            this.connectionState = connectionState;
        }

        public ConnectionState ConnectionState
        {
            get
            {
                return connectionState;
            }
        }        
    }
}
