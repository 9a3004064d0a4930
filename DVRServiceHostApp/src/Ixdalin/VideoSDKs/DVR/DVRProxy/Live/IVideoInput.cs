/*
 * Declares the COM interface of a video input sub-device. After repeating the five ISubDevice
 * members, it exposes the input's signal presence, signal quality, recording mode, motion state
 * and a timestamp. It also gives access to three related objects: the audio input, the PTZ
 * controller and the live stream. A client is notified of the four state values through an
 * IVideoInputEventSink registered with AddEventSink and detached with RemoveEventSink.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
    [ComImport, Guid("239845F6-A5C8-4A3A-82B2-47669CCBE75B")]
    [TypeIdentifier]
    public interface IVideoInput : Core.ISubDevice
    {
        /// <summary>
        /// Base members come first, marked new, so they keep ids 0x60020000 to 0x60020004 and the
        /// members declared here start at 0x60020005.
        /// </summary>
        [DispId(0x60020000)]
        new Guid Id
        {
            [DispId(0x60020000)]
            get;
        }

        [DispId(0x60020001)]
        new string Name
        {
            [DispId(0x60020001)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(0x60020002)]
        new Core.SubDeviceType DeviceType
        {
            [DispId(0x60020002)]
            get;
        }

        [DispId(0x60020003)]
        new string Description
        {
            [DispId(0x60020003)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(0x60020004)]
        new Core.IServiceFactory Factory
        {
            [DispId(0x60020004)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x60020005)]
        VideoInputSignalPresence SignalPresence
        {
            [DispId(0x60020005)]
            get;
        }

        /// <summary>
        /// VideoInputSignalQuality members are separate bits, so == only matches single values. A
        /// value of 6 (TooDark | TooNoisy) equals no member, so test it with &amp; instead.
        /// </summary>
        [DispId(0x60020006)]
        VideoInputSignalQuality SignalQuality
        {
            [DispId(0x60020006)]
            get;
        }

        [DispId(0x60020007)]
        RecordingMode RecordingMode
        {
            [DispId(0x60020007)]
            get;
        }

        [DispId(0x60020008)]
        MotionDetection MotionDetection
        {
            [DispId(0x60020008)]
            get;
        }

        [DispId(0x60020009)]
        DateTime timestamp
        {
            [DispId(0x60020009)]
            get;
        }

        [DispId(0x6002000A)]
        IAudioInput AudioInput
        {
            [DispId(0x6002000A)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x6002000B)]
        IPTZControl PTZControl
        {
            [DispId(0x6002000B)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x6002000C)]
        ILiveStream LiveStream
        {
            [DispId(0x6002000C)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x6002000D)]
        void AddEventSink([In][MarshalAs(UnmanagedType.Interface)] IVideoInputEventSink pEventSink);

        [DispId(0x6002000E)]
        void RemoveEventSink([In][MarshalAs(UnmanagedType.Interface)] IVideoInputEventSink pEventSink);
    }
}
