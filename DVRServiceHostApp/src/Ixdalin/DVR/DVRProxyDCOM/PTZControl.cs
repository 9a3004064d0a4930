/*
 * Adapts one dome camera to the PTZ control interface. The constructor reads the camera's command
 * table and saved position table once, mapping names to numeric ids. The name-based methods
 * translate through these maps before calling the camera, while speed-based moves pass straight
 * through. PTZControlInfo carries the name lists captured at construction.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Live;
    using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
    using DomeCameraUnitLib;
    using System;
    using System.Collections.Generic;

    internal class PTZControl : IPTZControl
    {
        private ICamera ptzControl;
        /// <summary>
        /// Maps preposition names to saved position ids; the camera is not asked again after
        /// construction, so positions saved later are not known here.
        /// </summary>
        private Dictionary<string, int> prepositions = new Dictionary<string, int>();
        private PTZDeviceInfo ptzControlInfo = new PTZDeviceInfo();
        private Dictionary<string, int> commands = new Dictionary<string, int>();

        internal PTZControl(ICamera ptzControl)
        {
            this.ptzControl = ptzControl;
            try
            {
                object[,] ptzCommandArray = (object[,]) ptzControl.GetCommandArray();
                if (ptzCommandArray != null)
                {
                    // Each row holds the id in column 0 and the name in column 1. The loop uses
                    // the array's own bounds, so a table based at 1 also works. A repeated name
                    // keeps the id of its last row.
                    for (int i = ptzCommandArray.GetLowerBound(0); i <= ptzCommandArray.GetUpperBound(0); i++)
                    {
                        this.commands[(string) ptzCommandArray[i, 1]] = (int) ptzCommandArray[i, 0];
                    }
                    // Set only when a command table came back, whereas Prepositions below is
                    // assigned even when the camera returned no table.
                    this.ptzControlInfo.Commands = this.Commands;
                }
            }
            catch (Exception exception)
            {
                // A bad row, such as a non-string name, throws a cast error that lands here,
                // keeping the rows mapped before it.
                Logger.Instance.WarnFormat("Exception in ptzControl.GetCommandArray() {0}", exception);
            }
            try
            {
                object[,] savedPosArray = (object[,]) ptzControl.GetSavedPosArray();
                if (savedPosArray != null)
                {
                    for (int j = savedPosArray.GetLowerBound(0); j <= savedPosArray.GetUpperBound(0); j++)
                    {
                        this.prepositions[(string) savedPosArray[j, 1]] = (int) savedPosArray[j, 0];
                    }
                }
                this.ptzControlInfo.Prepositions = this.Prepositions;
            }
            catch (Exception exception)
            {
                Logger.Instance.WarnFormat("Exception in ptzControl.GetSavedPosArray() {0}", exception);
            }
        }

        public void Focus(int focusSpeed)
        {
            this.ptzControl.Focus(focusSpeed);
        }

        public void Iris(int irisSpeed)
        {
            this.ptzControl.Iris(irisSpeed);
        }

        public void Move(int panSpeed, int tiltSpeed)
        {
            this.ptzControl.Move(panSpeed, tiltSpeed);
        }

        public void MoveToPreposition(string preposition)
        {
            int savedPosId;
            if (!this.prepositions.TryGetValue(preposition, out savedPosId))
            {
                // Unknown names, including ones that differ only in letter case, are rejected
                // before anything reaches the camera.
                throw new ArgumentOutOfRangeException("preposition");
            }
            this.ptzControl.MoveToSavedPos(savedPosId);
        }

        public void SendCommand(string command)
        {
            int commandId;
            if (!this.commands.TryGetValue(command, out commandId))
            {
                throw new ArgumentOutOfRangeException("command");
            }
            this.ptzControl.CallCommand(commandId);
        }

        public void Zoom(int zoomSpeed)
        {
            this.ptzControl.Zoom(zoomSpeed);
        }

        public string[] Commands
        {
            get
            {
                // Returns a fresh copy of the names, so callers changing the array do not affect
                // the map.
                string[] destinationArray = new string[this.commands.Count];
                this.commands.Keys.CopyTo(destinationArray, 0);
                return destinationArray;
            }
        }

        public PTZDeviceInfo PTZControlInfo
        {
            get
            {
                return this.ptzControlInfo;
            }
        }

        public string[] Prepositions
        {
            get
            {
                string[] destinationArray = new string[this.prepositions.Count];
                this.prepositions.Keys.CopyTo(destinationArray, 0);
                return destinationArray;
            }
        }
    }
}
