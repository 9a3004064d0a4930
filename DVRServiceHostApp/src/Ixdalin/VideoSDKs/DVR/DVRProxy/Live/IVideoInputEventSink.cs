/*
 * Callback interface that a client implements and passes to IVideoInput.AddEventSink. Each method
 * carries the sending input and the new value of one of the four state properties of IVideoInput,
 * so one sink can serve several inputs by checking sender. Its DispIds start at 1.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
    [ComImport]
    [Guid("5B0A08E1-5D70-44D9-BF61-E889BA75D405")]
    [TypeIdentifier]
    public interface IVideoInputEventSink
    {
        [DispId(1)]
        void SignalPresenceChanged([In][MarshalAs(UnmanagedType.Interface)] IVideoInput sender, [In] VideoInputSignalPresence newVal);

        [DispId(2)]
        void SignalQualityChanged([In][MarshalAs(UnmanagedType.Interface)] IVideoInput sender, [In] VideoInputSignalQuality newVal);

        [DispId(3)]
        void RecordingModeChanged([In][MarshalAs(UnmanagedType.Interface)] IVideoInput sender, [In] RecordingMode newVal);

        [DispId(4)]
        void MotionDetectionChanged([In][MarshalAs(UnmanagedType.Interface)] IVideoInput sender, [In] MotionDetection newVal);
    }
}
