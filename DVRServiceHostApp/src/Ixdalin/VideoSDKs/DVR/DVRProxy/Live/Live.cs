/*
 * COM interop for live sub-devices. Alarm and audio inputs report a status and a timestamp and
 * notify status changes through event sinks the caller implements, and an audio input also hands
 * out an ILiveStream. The stream has settable Subscribe and KeyItemsOnly flags and passes arrays
 * of IItem to registered ILiveStreamEventSink objects through NewItemsArrived. IAlarmInput and
 * IAudioInput repeat ISubDevice's five members in the same order and with the same DispIds before
 * their own, which keeps their later vtable slots aligned.
 */
namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
    using System;
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
    using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
    using System.Runtime.InteropServices;

    /// <summary>
    /// None is 0 and Off is 2, so a check for an inactive input that compares only with Off will
    /// miss None.
    /// </summary>
    [Guid("753BF71D-F393-42D1-9030-4AE99088498C")]
    public enum AlarmInputStatus
    {
        AlarmInputStatus_None = 0,
        AlarmInputStatus_On,
        AlarmInputStatus_Off
    }

    [Guid("8A43D41E-E778-41BB-ACA6-A7F6957462B0")]
    public enum AudioInputStatus
    {
        AudioInputStatus_None = 0,
        AudioInputStatus_OK
    }

    [ComImport, Guid("F03BDA87-7E25-4D16-A589-D3CF212985F5")]
    public interface IAlarmInput : ISubDevice
    {
        Guid Id
        {
            [DispId(1610743808)]
            get;
        }

        string Name
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1610743809)]
            get;
        }

        SubDeviceType DeviceType
        {
            [DispId(1610743810)]
            get;
        }

        string Description
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1610743811)]
            get;
        }

        IServiceFactory Factory
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1610743812)]
            get;
        }
        
        AlarmInputStatus status
        {
            [DispId(1610743813)]
            get;
        }
        
        DateTime timestamp
        {
            [DispId(1610743814)]
            get;
        }

        /// <summary>
        /// Registered sinks get StatusChanged with this input as sender; unregister by passing the
        /// same object to RemoveEventSink.
        /// </summary>
        [DispId(1610743815)]
        void AddEventSink([In, MarshalAs(UnmanagedType.Interface)] IAlarmInputEventSink pEventSink);

        [DispId(1610743816)]
        void RemoveEventSink([In, MarshalAs(UnmanagedType.Interface)] IAlarmInputEventSink pEventSink);
    }

    [ComImport, Guid("3EF9F9C4-350C-4423-A40A-590FAA4681D2")]
    public interface IAlarmInputEventSink
    {
        /// <summary>
        /// The new status arrives as newVal, so a handler does not need to read status back through
        /// the sender.
        /// </summary>
        [DispId(1)]
        void StatusChanged([In, MarshalAs(UnmanagedType.Interface)] IAlarmInput sender, [In] AlarmInputStatus newVal);
    }

    [ComImport, Guid("D184A1FA-62AD-48E8-AE84-A849AB6771CB")]
    public interface IAudioInput : ISubDevice
    {
        Guid Id
        {
            [DispId(1610743808)]
            get;
        }
        
        string Name
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1610743809)]
            get;
        }

        SubDeviceType DeviceType
        {
            [DispId(1610743810)]
            get;
        }
        
        string Description
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1610743811)]
            get;
        }

        IServiceFactory Factory
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1610743812)]
            get;
        }
        
        AudioInputStatus status
        {
            [DispId(1610743813)]
            get;
        }
        
        DateTime timestamp
        {
            [DispId(1610743814)]
            get;
        }
        
        /// <summary>
        /// The live stream for this input, set up afterwards through its Subscribe and KeyItemsOnly
        /// properties.
        /// </summary>
        ILiveStream LiveStream  // read only
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1610743815)]
            get;
        }

        [DispId(1610743816)]
        void AddEventSink([In, MarshalAs(UnmanagedType.Interface)] IAudioInputEventSink pEventSink);

        [DispId(1610743817)]
        void RemoveEventSink([In, MarshalAs(UnmanagedType.Interface)] IAudioInputEventSink pEventSink);
    }

    [ComImport, Guid("A3BA845A-513C-40C8-B34D-3E81DAF05791")]
    public interface IAudioInputEventSink
    {
        [DispId(1)]
        void StatusChanged([In, MarshalAs(UnmanagedType.Interface)] IAudioInput sender, [In] AudioInputStatus newVal);
    }

    [ComImport, Guid("7200A601-4089-4552-8FDD-36A676265E4E")]
    public interface ILiveStream
    {
        /// <summary>
        /// Getter and setter share one DispId, as a COM property's get and put do; only the
        /// invocation kind tells them apart.
        /// </summary>
        bool Subscribe
        {
            [DispId(1610743808)]
            get;
            [param: In]
            [DispId(1610743808)]
            set;
        }

        bool KeyItemsOnly
        {
            [DispId(1610743809)]
            get;
            [param: In]
            [DispId(1610743809)]
            set;
        }

        /// <summary>
        /// Registered sinks receive NewItemsArrived with this stream as sender; remove the same
        /// object with RemoveEventSink.
        /// </summary>
        [DispId(1610743810)]
        void AddEventSink([In, MarshalAs(UnmanagedType.Interface)] ILiveStreamEventSink pEventSink);

        [DispId(1610743811)]
        void RemoveEventSink([In, MarshalAs(UnmanagedType.Interface)] ILiveStreamEventSink pEventSink);
    }

    [ComImport, Guid("596CBDB6-BFFE-42B6-A7BE-CD06EEAEF128")]
    public interface ILiveStreamEventSink
    {
        /// <summary>
        /// The array holds only the base IItem, so read each item's ItemType to choose IImageItem,
        /// IAudioItem or IAppDataItem before casting.
        /// </summary>
        [DispId(1610743808)]
        void NewItemsArrived([In, MarshalAs(UnmanagedType.Interface)] ILiveStream sender, [In] IItem[] items);
    }
}
