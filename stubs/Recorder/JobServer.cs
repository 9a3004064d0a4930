// Stand-in for the recorder's job server (JobServer COM server): the live image with its controls
// for cameras, audio inputs, alarm inputs and relays, their status snapshots, and the callbacks
// (_IVideoCtrl*Events, _IAudioCtrl*Events, _IInputCtrlEvents, _ILiveImage2Events) that Device
// makes when its state changes.
using System.Collections.Generic;
using System.Linq;
using CommonInterfacesLib;
using JobServerLib;

namespace Recorder
{
    /// <summary>
    /// GetControlsEx gives object[n, 4] rows as GetArchives does: IID string of the info
    /// interface, info, IID string of the control interface, control. Video rows name
    /// JobServerLib.IVideoInfo / IVideoCtrl, audio rows JobServerLib.IAudioInfo / IAudioCtrl,
    /// alarm inputs CommonInterfacesLib.IInputInfo / IInputCtrl, relays IInputInfo / IOutputCtrl
    /// (the control implements both IInputCtrl and IOutputCtrl).
    /// </summary>
    internal class LiveImage : ILiveImage5
    {
        public void RegisterEventInterface(_ILiveImage2Events pEventInterface)
        {
            lock (Device.Sync)
                Device.ResetSinks.Add(pEventInterface);
        }

        public void UnregisterEventInterface(_ILiveImage2Events pEventInterface)
        {
            lock (Device.Sync)
                Device.ResetSinks.Remove(pEventInterface);
        }

        public void GetVideoCtrl(int VideoID, out JobServerLib.IVideoInfo pVideoInfo, out IVideoCtrl pVideoCtrl)
        {
            lock (Device.Sync)
            {
                VideoIn video = Device.Find(Device.Videos, VideoID);
                pVideoInfo = new VideoState(video);
                pVideoCtrl = new VideoCtrl(video);
            }
        }

        public void GetAudioCtrl(int AudioID, out JobServerLib.IAudioInfo pAudioInfo, out IAudioCtrl pIAudioCtrl)
        {
            lock (Device.Sync)
            {
                AudioIn audio = Device.Find(Device.Audios, AudioID);
                pAudioInfo = new AudioState(audio);
                pIAudioCtrl = new AudioCtrl(audio);
            }
        }

        public void CheckConnection()
        {
        }

        public void GetControlsEx(out object saControls)
        {
            lock (Device.Sync)
            {
                var rows = Device.Videos.Select(v => new object[] { Device.Iid(typeof(JobServerLib.IVideoInfo)), new VideoState(v), Device.Iid(typeof(IVideoCtrl)), new VideoCtrl(v) })
                    .Concat(Device.Audios.Select(a => new object[] { Device.Iid(typeof(JobServerLib.IAudioInfo)), new AudioState(a), Device.Iid(typeof(IAudioCtrl)), new AudioCtrl(a) }))
                    .Concat(Device.Inputs.Select(i => new object[] { Device.Iid(typeof(IInputInfo)), new InputState(i), Device.Iid(i.Relay ? typeof(IOutputCtrl) : typeof(IInputCtrl)), new InputCtrl(i) }));
                saControls = Device.Grid(rows.ToList());
            }
        }
    }

    /// <summary>
    /// A control of one device. It sees the device's live records from its creation on, each
    /// once: pushed to its data sinks, or else returned by the next request (null when none).
    /// While it has sinks, Device keeps it to call them.
    /// </summary>
    internal abstract class Ctrl
    {
        internal readonly Unit Unit;
        internal readonly List<object> StatusSinks = new List<object>(), DataSinks = new List<object>();
        internal bool KeyOnly;
        private long seen;

        protected Ctrl(Unit unit)
        {
            Unit = unit;
            seen = unit.Seq;
        }

        // Under the lock.
        internal object[] Pending()
        {
            object[] items = Unit.Live.Where(l => l.Key > seen && (!KeyOnly || ((PictureRecord)l.Value).Key)).Select(l => (object)l.Value).ToArray();
            seen = Unit.Seq;
            return items.Length == 0 ? null : items;
        }

        protected void Register(object statusSink, object dataSink)
        {
            lock (Device.Sync)
            {
                if (statusSink != null)
                    StatusSinks.Add(statusSink);
                if (dataSink != null)
                    DataSinks.Add(dataSink);
                if (!Device.Controls.Contains(this))
                    Device.Controls.Add(this);
            }
        }

        protected void Unregister(object statusSink, object dataSink)
        {
            lock (Device.Sync)
            {
                StatusSinks.Remove(statusSink);
                DataSinks.Remove(dataSink);
                if (StatusSinks.Count + DataSinks.Count == 0)
                    Device.Controls.Remove(this);
            }
        }

        internal abstract void Status(object sink, object[] status);

        internal virtual void Push(object sink, object record)
        {
        }
    }

    internal class VideoCtrl : Ctrl, IVideoCtrl2
    {
        internal VideoCtrl(VideoIn video) : base(video) { }

        public object RequestPicture()
        {
            lock (Device.Sync)
                return Pending();
        }

        public void RegisterEventInterfaces(_IVideoCtrlStatusEvents pStatusEvents, _IVideoCtrlPictureEvents pPictureEvents)
        {
            Register(pStatusEvents, pPictureEvents);
        }

        public void UnregisterEventInterfaces(_IVideoCtrlStatusEvents pStatusEvents, _IVideoCtrlPictureEvents pPictureEvents)
        {
            Unregister(pStatusEvents, pPictureEvents);
        }

        public bool IFrameOnly
        {
            get { return KeyOnly; }
            set { lock (Device.Sync) KeyOnly = value; }
        }

        internal override void Status(object sink, object[] status)
        {
            ((_IVideoCtrlStatusEvents)sink).OnStatus(status);
        }

        internal override void Push(object sink, object record)
        {
            ((_IVideoCtrlPictureEvents)sink).OnPicture((JobServerLib.IPictureRecord)record);
        }
    }

    internal class AudioCtrl : Ctrl, IAudioCtrl
    {
        internal AudioCtrl(AudioIn audio) : base(audio) { }

        public void RequestSample(out object vSample)
        {
            lock (Device.Sync)
                vSample = Pending();
        }

        public void RegisterEventInterfaces(_IAudioCtrlStatusEvents pStatusEvents, _IAudioCtrlSampleEvents pSampleEvents)
        {
            Register(pStatusEvents, pSampleEvents);
        }

        public void UnregisterEventInterfaces(_IAudioCtrlStatusEvents pStatusEvents, _IAudioCtrlSampleEvents pSampleEvents)
        {
            Unregister(pStatusEvents, pSampleEvents);
        }

        internal override void Status(object sink, object[] status)
        {
            ((_IAudioCtrlStatusEvents)sink).OnStatus(status);
        }

        internal override void Push(object sink, object record)
        {
            ((_IAudioCtrlSampleEvents)sink).OnSample((JobServerLib.IAudioRecord)record);
        }
    }

    /// <summary>
    /// Alarm input or relay; switching a relay reports its new state like the device does.
    /// </summary>
    internal class InputCtrl : Ctrl, IInputCtrl, IOutputCtrl
    {
        internal InputCtrl(Input input) : base(input) { }

        public void RegisterEventInterface(_IInputCtrlEvents pIInputCtrlEvents)
        {
            Register(pIInputCtrlEvents, null);
        }

        public void UnregisterEventInterface(_IInputCtrlEvents pIInputCtrlEvents)
        {
            Unregister(pIInputCtrlEvents, null);
        }

        public void Activate()
        {
            Device.Switch((Input)Unit, true);
        }

        public void Deactivate()
        {
            Device.Switch((Input)Unit, false);
        }

        internal override void Status(object sink, object[] status)
        {
            ((_IInputCtrlEvents)sink).OnChanged(status);
        }
    }

    internal class VideoState : JobServerLib.IVideoInfo
    {
        internal VideoState(VideoIn v)
        {
            ID = v.Id;
            Name = v.Name;
            Type = v.Type;
            Sensor = v.Sensor;
            Status = new tVideoSignalStatus { signalPresence = v.On ? tVideoSignalPresence.signal_present : tVideoSignalPresence.signal_not_present };
            Motion = v.Motion;
            RecordingMode = v.Recording;
            TimeStamp = v.Time;
            Dome = v.Dome;
            AudioID = v.AudioId;
        }

        public int ID { get; }
        public string Name { get; }
        public enumCameraType Type { get; }
        public bool Sensor { get; }
        public tVideoSignalStatus Status { get; }
        public bool Motion { get; }
        public enumRecordingMode RecordingMode { get; }
        public ulong TimeStamp { get; }
        public bool Dome { get; }
        public int AudioID { get; }
    }

    internal class AudioState : JobServerLib.IAudioInfo, AudioInfo
    {
        internal AudioState(AudioIn a)
        {
            ID = a.Id;
            Name = a.Name;
            Status = a.On ? CommonInterfacesLib.enumAudioStatus.AudioStatus_OK : CommonInterfacesLib.enumAudioStatus.AudioStatus_Error;
            TimeStamp = a.Time;
        }

        public int ID { get; }
        public string Name { get; }
        public CommonInterfacesLib.enumAudioStatus Status { get; }
        public ulong TimeStamp { get; }
    }

    /// <summary>
    /// Data is the input's app-data record (a POS record), null for inputs without one.
    /// </summary>
    internal class InputState : InputInfo, IInputInfo2
    {
        internal InputState(Input i)
        {
            ID = i.Id;
            Name = i.Name;
            Type = i.Type;
            Status = i.On ? enumInputStatus.InputStatusActive : enumInputStatus.InputStatusInactive;
            TimeStamp = i.Time;
            Data = i.Data;
        }

        public int ID { get; }
        public string Name { get; }
        public enumInputType Type { get; }
        public enumInputStatus Status { get; }
        public ulong TimeStamp { get; }
        public object Data { get; }
    }

    internal class PosRecord : IPOSDataRecord
    {
        internal PosRecord(int deviceId, ulong timeStamp, ulong deviceTime, ulong extAlarmId, object[] fields)
        {
            DeviceID = deviceId;
            TimeStamp = timeStamp;
            DeviceTime = deviceTime;
            ExtAlarmId = extAlarmId;
            Fields = fields;
        }

        public ulong TimeStamp { get; }
        public int DeviceID { get; }
        public ulong ExtAlarmId { get; }
        public ulong DeviceTime { get; }

        /// <summary>
        /// object[] of strings.
        /// </summary>
        public object Fields { get; }
    }
}
