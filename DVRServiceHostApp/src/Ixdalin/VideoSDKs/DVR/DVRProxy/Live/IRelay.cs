/*
 * Declares the COM interface of a relay sub-device. It repeats the five ISubDevice members, then
 * adds the relay's status and timestamp, switch-on and switch-off calls, and registration of
 * IRelayEventSink callbacks. A caller can read status directly, or register a sink with
 * AddEventSink to receive StatusChanged calls and later pass the same sink to RemoveEventSink to
 * detach it.
 */
using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
    [ComImport, Guid("767AD30A-385C-49C0-97DA-ED4CC38E7089")]
    [TypeIdentifier]
    public interface IRelay : ISubDevice
    {
        /// <summary>
        /// The base members are redeclared with new and in base order because a COM interop
        /// interface must list its inherited slots itself. Dropping them would shift every later
        /// slot.
        /// </summary>
        [DispId(0x60020000)]
        new Guid Id { [DispId(0x60020000)] get; }

        [DispId(0x60020001)]
        new string Name { [DispId(0x60020001)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x60020002)]
        new SubDeviceType DeviceType { [DispId(0x60020002)] get; }

        [DispId(0x60020003)]
        new string Description { [DispId(0x60020003)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x60020004)]
        new IServiceFactory Factory { [DispId(0x60020004)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x60020005)]
        RelayStatus status { [DispId(0x60020005)] get; }

        [DispId(0x60020006)]
        DateTime timestamp { [DispId(0x60020006)] get; }

        [DispId(0x60020007)]
        void SwitchOn();

        [DispId(0x60020008)]
        void SwitchOff();

        [DispId(0x60020009)]
        void AddEventSink([In][MarshalAs(UnmanagedType.Interface)] IRelayEventSink pEventSink);

        [DispId(0x6002000A)]
        void RemoveEventSink([In][MarshalAs(UnmanagedType.Interface)] IRelayEventSink pEventSink);
    }
}
