/*
 * COM interop declarations for a DVR proxy. IDVRProxy is the entry point: it lists the
 * sub-devices, gives the IConnection used to connect and track state, and gives ISystemInfo for
 * version, time zone and clock. Each ISubDevice reports identity and type and hands out further
 * interfaces through its IServiceFactory, keyed by interface Guid. Notifications come back through
 * EventSink interfaces that the caller implements and registers with AddEventSink. None of these
 * interfaces sets InterfaceType, so each defaults to dual and declaration order fixes its vtable
 * slots.
 */
namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Core
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values are implicit, from 0 for Disconnected to 5 for Unknown; the enum crosses COM as its
    /// integer, so reordering or inserting members changes what each received value means.
    /// </summary>
    [Guid("E293007E-D815-450E-B3A8-50ABC5140329")]
    public enum ConnectionState
    {
        ConnectionState_Disconnected,
        ConnectionState_Connecting,
        ConnectionState_Connected,
        ConnectionState_LogonFailed,
        ConnectionState_IncompatibleDevice,
        ConnectionState_Unknown
    }

    [ComImport, Guid("586B215C-7B47-4732-8121-C03E0DD53AEA")]
    public interface IConnection
    {
        string Uri
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1610743808)]
            get;
        }

        [DispId(1610743809)]
        void Connect();

        [DispId(1610743810)]
        void Disconnect();

        ConnectionState ConnectionState
        {
            [DispId(1610743811)]
            get;
        }

        DateTime TimeOfLastStateChange
        {
            [DispId(1610743812)]
            get;
        }

        bool IsConnected
        {
            [DispId(1610743813)]
            get;
        }

        [DispId(1610743814)]
        void AddEventSink([In, MarshalAs(UnmanagedType.Interface)] IConnectionEventSink pEventSink);

        [DispId(1610743815)]
        void RemoveEventSink([In, MarshalAs(UnmanagedType.Interface)] IConnectionEventSink pEventSink);
    }

    [ComImport, Guid("911F567F-214E-4CCE-A73B-A34BBF939315")]
    public interface IConnectionEventSink
    {
        /// <summary>
        /// The sender is typed as the IDVRProxy, not the IConnection, so one sink registered on
        /// several proxies can tell them apart.
        /// </summary>
        [DispId(1)]
        void ConnectionStateChanged([In, MarshalAs(UnmanagedType.Interface)] IDVRProxy sender, [In] ConnectionState state);
    }

    /// <summary>
    /// Positions 0 to 5 are what ISubDevice.DeviceType returns; the declared order must stay as it
    /// is.
    /// </summary>
    [Guid("5DB31688-8D13-44E2-8CA5-1D2674BF7317")]
    public enum SubDeviceType
    {
        SubDeviceType_VideoInput,
        SubDeviceType_VideoOutput,
        SubDeviceType_AudioInput,
        SubDeviceType_AudioOutput,
        SubDeviceType_AlarmInput,
        SubDeviceType_Relay
    }

    [ComImport, Guid("643B3CF9-F303-4B51-8E3F-F28B23219AED")]
    public interface IDVRProxy
    {
        /// <summary>
        /// An array return without MarshalAs is marshalled as a SAFEARRAY by default, here of
        /// sub-device interface pointers.
        /// </summary>
        ISubDevice[] SubDevices
        {
            [DispId(1610743808)]
            get;
        }

        IConnection Connection
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1610743809)]
            get;
        }

        ISystemInfo SystemInfo
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1610743810)]
            get;
        }

        [DispId(1610743811)]
        void AddEventSink([In, MarshalAs(UnmanagedType.Interface)] IDVRProxyEventSink pEventSink);

        [DispId(1610743812)]
        void RemoveEventSink([In, MarshalAs(UnmanagedType.Interface)] IDVRProxyEventSink pEventSink);
    }

    [ComImport, Guid("C6ED8A3D-22A4-4930-A82B-36C7B61A296D")]
    public interface IDVRProxyEventSink
    {
        [DispId(1)]
        void ConfigurationChanged([In, MarshalAs(UnmanagedType.Interface)] IDVRProxy sender);
    }

    /// <summary>
    /// IsServiceSupported answers for a given interface Guid; GetService returns the object for
    /// that Guid as IUnknown for the caller to cast.
    /// </summary>
    [ComImport, Guid("0DC7628E-D763-4ABB-97C4-8F9EBFA29580")]
    public interface IServiceFactory
    {
        [DispId(1610743808)]
        bool IsServiceSupported([In] Guid interfaceId);

        /// <summary>
        /// Casting the result to a ComImport interface makes the runtime query the object for that
        /// interface's Guid, and the cast fails if the object lacks it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [DispId(1610743809)]
        object GetService([In] Guid interfaceId);
    }

    [ComImport, Guid("F6DC8758-0BE7-4E77-936B-85824493BB34")]
    public interface ISubDevice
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
    }

    [ComImport, Guid("AE873E14-D89D-428D-893E-678518492128")]
    public interface ISystemInfo
    {
        [DispId(1610743808)]
        void GetVersionNumber(out int major, out int minor, out int build, out int revision);

        /// <summary>
        /// Returns a uint result alongside seven out values that come in the same order as the
        /// TimeZoneInformation fields, so they can be copied across one by one.
        /// </summary>
        [DispId(1610743809)]
        uint GetWin32TimeZoneInformation(
            out int bias,
            [MarshalAs(UnmanagedType.BStr)] out string standardName,
            out Interop.DVRProxyInterfaces._SYSTEMTIME standardDate,
            out int standardBias,
            [MarshalAs(UnmanagedType.BStr)] out string daylightName,
            out Interop.DVRProxyInterfaces._SYSTEMTIME daylightDate,
            out int daylightBias);

        /// <summary>
        /// DateTime crosses COM as an OLE Automation DATE, which has no time zone field, so the
        /// returned value is not marked as UTC.
        /// </summary>
        [DispId(1610743810)]
        DateTime GetCurrentUniversalTime();
    }
}
