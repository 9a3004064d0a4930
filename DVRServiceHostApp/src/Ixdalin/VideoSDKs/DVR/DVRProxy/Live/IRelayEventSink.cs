/*
 * Callback interface that a client implements and passes to IRelay.AddEventSink. StatusChanged
 * receives the relay and its new RelayStatus.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
    [ComImport, TypeIdentifier]
    [Guid("3B964BF1-2AF9-478C-9D06-898848EECC1A")]
    public interface IRelayEventSink
    {
        [DispId(1)]
        void StatusChanged([In][MarshalAs(UnmanagedType.Interface)] IRelay sender, [In] RelayStatus newVal);
    }

}
