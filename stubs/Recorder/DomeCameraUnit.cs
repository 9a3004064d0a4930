// Stand-in for the recorder's dome camera unit (DomeCameraUnit COM server): a camera object per
// dome camera of Recorder.xml with its commands and saved positions; what it is told is kept in
// the camera's PtzState (Device.Ptz).
using System;
using System.Linq;
using DomeCameraUnitLib;

namespace Recorder
{
    internal class DomeCameraManager : IDomeCameraManager
    {
        /// <summary>
        /// A camera that is no dome camera fails with E_INVALIDARG.
        /// </summary>
        public Camera CreateDomeCamera(uint i_dwCameraID, int __MIDL__IDomeCameraManager0000)
        {
            lock (Device.Sync)
            {
                VideoIn video = Device.Find(Device.Videos, (int)i_dwCameraID);
                if (!video.Dome)
                    throw new ArgumentException(video.Name + " is no dome camera");
                return new DomeCamera(video);
            }
        }

        public void CheckConnection()
        {
        }
    }

    /// <summary>
    /// Commands and saved positions as object[n, 2] rows of id and name.
    /// </summary>
    internal class DomeCamera : Camera
    {
        private readonly VideoIn video;

        internal DomeCamera(VideoIn video)
        {
            this.video = video;
        }

        public object GetSavedPosArray()
        {
            return Device.Grid(video.Positions.Select(p => new object[] { p.Key, p.Value }).ToList());
        }

        public void MoveToSavedPos(int i_iSavedPosID)
        {
            lock (Device.Sync)
                video.Ptz.SavedPosition = Known(video.Positions.Select(p => p.Key), i_iSavedPosID);
        }

        public object GetCommandArray()
        {
            return Device.Grid(video.Commands.Select(c => new object[] { c.Key, c.Value }).ToList());
        }

        public void CallCommand(int i_iCommandID)
        {
            lock (Device.Sync)
                video.Ptz.Command = Known(video.Commands.Select(c => c.Key), i_iCommandID);
        }

        public void Move(int i_iPanSpeed, int i_iTiltSpeed)
        {
            lock (Device.Sync)
            {
                video.Ptz.Pan = i_iPanSpeed;
                video.Ptz.Tilt = i_iTiltSpeed;
            }
        }

        public void Iris(int i_iIrisSpeed) { lock (Device.Sync) video.Ptz.Iris = i_iIrisSpeed; }
        public void Focus(int i_iFocusSpeed) { lock (Device.Sync) video.Ptz.Focus = i_iFocusSpeed; }
        public void Zoom(int i_iZoomSpeed) { lock (Device.Sync) video.Ptz.Zoom = i_iZoomSpeed; }

        private static int Known(System.Collections.Generic.IEnumerable<int> ids, int id)
        {
            if (!ids.Contains(id))
                throw new ArgumentException("unknown id " + id);
            return id;
        }
    }
}
