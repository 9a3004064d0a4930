/*
 * Declares managed views of COM interfaces, plus the enums and struct they return, so .NET code
 * can read records, status objects and version data from native components. Every interface is
 * ComImport, so each call goes through a runtime-callable wrapper that uses QueryInterface with
 * the declared GUID. Interfaces without an InterfaceType attribute default to dual and can also be
 * called by DispId. IAudioRecord, IMdInfoVistar and IPictureRecord are IUnknown-only and are
 * reached only through their vtable. In every case the vtable slots follow declaration order, so
 * members, enum numbering and struct layout must stay exactly as the native types define them.
 */
namespace CommonInterfacesLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    /// <summary>
    /// The string getters receive a BSTR that the marshaller copies into a managed string and then
    /// frees. DispId values are the native dispatch ids, so gaps such as the absent id 1 must be
    /// kept.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("72AA96E2-FFBC-48AB-8A1E-72A8E1E17FC9")]
    public interface IATMDataRecord
    {
        [DispId(2)]
        ulong TimeStamp { get; }

        [DispId(3)]
        int DeviceID { get; }

        [DispId(4)]
        string BLZ { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(5)]
        string AccountNo { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(6)]
        int TxnNo { get; }

        [DispId(7)]
        int Amount { get; }

        [DispId(8)]
        ulong DeviceTime { get; }
    }

    [ComImport,
     Guid("F37139A6-ACEE-4616-A4CE-2AB8416B3AA6")]
    public interface IAppDataRecord
    {
        [DispId(2)]
        ulong TimeStamp { get; }

        [DispId(3)]
        int DeviceID { get; }

        [DispId(4)]
        string RecName { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// UnmanagedType.Struct marshals the returned VARIANT into an object: a SAFEARRAY arrives
        /// as a .NET array and VT_EMPTY arrives as null.
        /// </summary>
        [DispId(5)]
        object Fields { [return: MarshalAs(UnmanagedType.Struct)] get; }

        /// <summary>
        /// A method rather than properties, so both counters come back in one call. Because
        /// PreserveSig is not set, a failing HRESULT surfaces as an exception instead of leaving
        /// the out values unset.
        /// </summary>
        [DispId(6)]
        void GetAlarmTime(out ulong pStartCounter, out ulong pEndCounter);
    }

    [ComImportAttribute()]
    [GuidAttribute("B1F4826F-ED13-4CD9-B26C-CE42746BF307")]
    public interface IArchiveInfo
    {
        [DispId(1)]
        int ID { get; }

        [DispId(2)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(4)]
        int CameraID { get; }
    }

    /// <summary>
    /// ID and Name are redeclared with new because interop builds an imported interface's vtable
    /// only from the members declared on it. Removing or reordering them shifts every later slot.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("88637F8A-9586-46F9-91B1-2A28BFD4D019")]
    public interface IArchiveInfoEx : IArchiveInfo
    {
        [DispId(1)]
        new int ID { get; }

        [DispId(2)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(8)]
        long RecordCount { get; }

        [DispId(9)]
        int UsedSizeVideo { get; }

        [DispId(10)]
        int UsedSizeAudio { get; }

        [DispId(11)]
        int UsedSizeAppData { get; }

        [DispId(12)]
        int UsedDiskSpace { get; }

        [DispId(13)]
        int AverageImgSize { get; }

        [DispId(17)]
        int ProtectedDataSize { get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("3728C883-42FE-4BC5-B56C-A2492A45510E")]
    public interface IAudioInfo
    {
        [DispId(1)]
        int ID { get; }

        [DispId(2)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(3)]
        enumAudioStatus Status { get; }

        [DispId(4)]
        ulong TimeStamp { get; }
    }

    /// <summary>
    /// Coclass interface of the audio info objects in a status array; it adds nothing to
    /// IAudioInfo.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("3728C883-42FE-4BC5-B56C-A2492A45510E")]
    public interface AudioInfo : IAudioInfo
    {
    }

    /// <summary>
    /// IUnknown-only, so there is no IDispatch or DispId path. Each call maps purely by position,
    /// in the order the members are declared here.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("BA18642D-6C16-41A3-BB3D-86C431775932")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAudioRecord
    {
        /// <summary>
        /// A ref byte passes the address of one byte, so callers pass the first element of a byte
        /// array large enough for the copied sample. Byte is blittable, so the element is pinned
        /// and written in place even though the parameter is marked [In].
        /// </summary>
        void CopySample([In] ref byte pDestination);

        int SampleSize { get; }

        tAudioComprAlg EncodingMethod { get; }

        /// <summary>
        /// Enum-typed getters transfer a plain int, so the value maps to whichever member has that
        /// number.
        /// </summary>
        tAudioSampleParams SampleParameters { get; }

        ulong TimeStamp { get; }
    }


    [ComImport,
   Guid("AE02B396-AF73-450C-B243-293168D6FBD8")]
    public interface ICardReaderRecord
    {
        [DispId(2)]
        ulong TimeStamp { get; }

        [DispId(3)]
        int DeviceID { get; }

        [DispId(4)]
        string BLZ { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(5)]
        string AccountNo { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(6)]
        string CreditCardNo { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(7)]
        ulong DeviceTime { get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("06DC9F29-3DE2-4419-AD0B-8DB657B17745")]
    public interface IDriveInfo
    {
        [DispId(1)]
        sbyte Drive { get; }

        [DispId(2)]
        enumDriveType Type { get; }

        [DispId(3)]
        int TotalSize { get; }

        [DispId(4)]
        int FreeSize { get; }

        [DispId(5)]
        int UsedSize { get; }

        [DispId(6)]
        enumDriveState State { get; }

        [DispId(7)]
        bool IsWriteable { get; }

        [DispId(9)]
        bool IsCompressed { get; }
    }

    /// <summary>
    /// All eight IDriveInfo members are redeclared in the same order, which places Root in the slot
    /// after them, matching the derived native layout.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("D02AA0A4-A261-4FCD-AC00-B3C00F60188E")]
    public interface IDriveInfo2 : IDriveInfo
    {
        [DispId(1)]
        new sbyte Drive { get; }

        [DispId(2)]
        new enumDriveType Type { get; }

        [DispId(3)]
        new int TotalSize { get; }

        [DispId(4)]
        new int FreeSize { get; }

        [DispId(5)]
        new int UsedSize { get; }

        [DispId(6)]
        new enumDriveState State { get; }

        [DispId(7)]
        new bool IsWriteable { get; }

        [DispId(9)]
        new bool IsCompressed { get; }

        [DispId(10)]
        string Root { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("33444FB3-B5D8-4124-A59B-DC7284AFBEDE")]
    public interface IInputInfo
    {
        [DispId(1)]
        int ID { get; }

        [DispId(2)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(3)]
        enumInputType Type { get; }

        [DispId(4)]
        enumInputStatus Status { get; }

        [DispId(5)]
        ulong TimeStamp { get; }
    }

    /// <summary>
    /// Coclass interface of the input info objects in a status array; IInputInfo2 is reached by
    /// a cast.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("33444FB3-B5D8-4124-A59B-DC7284AFBEDE")]
    public interface InputInfo : IInputInfo
    {
    }

    /// <summary>
    /// Not derived from IInputInfo; it is obtained by casting an input info object, which issues
    /// QueryInterface and throws InvalidCastException if the object lacks it.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("AA8A9729-4058-4530-A957-84EE31F5B42D")]
    public interface IInputInfo2
    {
        /// <summary>
        /// Returned as a raw IUnknown wrapper, so the caller must cast it to a concrete COM
        /// interface before use.
        /// </summary>
        [DispId(13)]
        object Data { [return: MarshalAs(UnmanagedType.IUnknown)] get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("F6B39A82-C0D3-418E-A2F3-E1F4F1CB6D5F")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMdInfoVistar
    {
        /// <summary>
        /// Same pointer convention as CopySample: pass the first element of a byte array big enough
        /// for the data, which is pinned and filled in place.
        /// </summary>
        void CopyDetectorCells(
            [In] ref byte pDestination);

        int Size { get; }

        int DimX { get; }

        int DimY { get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("825B727A-8CFC-4985-B518-4BBC94D99FB9")]
    public interface IPOSBridgeDataRecord
    {
        [DispId(1)]
        ulong TimeStamp { get; }

        [DispId(2)]
        int DeviceID { get; }

        [DispId(3)]
        ulong ExtAlarmId { get; }

        [DispId(4)]
        ulong DeviceTime { get; }

        [DispId(5)]
        object Fields { [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("4A7C9DF2-C899-448E-A2DA-BCF35C88002C")]
    public interface IPOSDataRecord
    {
        [DispId(2)]
        ulong TimeStamp { get; }

        [DispId(3)]
        int DeviceID { get; }

        [DispId(4)]
        ulong ExtAlarmId { get; }

        [DispId(5)]
        ulong DeviceTime { get; }

        [DispId(7)]
        object Fields { [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("CDEAFBD5-E74C-4762-8E14-9A9F74FE2746")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPictureRecord
    {
        /// <summary>
        /// Pass the first element of a byte array of at least FrameSize bytes; the frame bytes are
        /// written directly into the pinned array.
        /// </summary>
        void CopyFrame([In] ref byte pDestination);

        int FrameSize { get; }

        tVideoComprAlg EncodingMethod { get; }

        ulong TimeStamp { get; }

        short FrameNumber { get; }

        /// <summary>
        /// An IUnknown wrapper that must be cast to a ComImport interface, such as IMdInfoVistar,
        /// before use. The cast runs QueryInterface and throws InvalidCastException if that
        /// interface is unsupported.
        /// </summary>
        object MdInformation { [return: MarshalAs(UnmanagedType.IUnknown)] get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("FF52DAB8-EAFB-4D5B-A61F-56E498DD6861")]
    public interface IQueryHit
    {
        [DispId(4)]
        ulong StartTime { get; }

        [DispId(5)]
        ulong EndTime { get; }

        [DispId(6)]
        object Fields { [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("1839D197-B95A-4D02-8411-F070789F97DD")]
    public interface IVideoInfo
    {
        [DispId(2)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(3)]
        enumCameraType Type { get; }

        [DispId(4)]
        bool Sensor { get; }

        /// <summary>
        /// Returns the tVideoSignalStatus struct by value, so its field layout must match the
        /// native struct byte for byte.
        /// </summary>
        [DispId(7)]
        tVideoSignalStatus Status { get; }

        [DispId(8)]
        bool Motion { get; }

        [DispId(9)]
        enumRecordingMode RecordingMode { get; }

        [DispId(10)]
        ulong TimeStamp { get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("988B5D9D-A9FF-4E19-BBFC-DBB69481B3AB")]
    public interface IVideoInfo2 : IVideoInfo
    {
        [DispId(1)]
        int ID { get; }

        [DispId(5)]
        bool Dome { get; }

        [DispId(6)]
        int AudioID { get; }
    }

    [ComImport,
     Guid("D2494231-B62F-4A03-A1EE-FC3795C4B852")]
    public interface IVirtualInputRecord
    {
        [DispId(2)]
        ulong TimeStamp { get; }

        [DispId(3)]
        int DeviceID { get; }

        [DispId(4)]
        ulong ExtAlarmId { get; }

        [DispId(5)]
        ulong DeviceTime { get; }

        [DispId(6)]
        string DataString1 { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(7)]
        string DataString2 { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(8)]
        string DataString3 { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(9)]
        string DataString4 { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(10)]
        string DataString5 { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(11)]
        string DataString6 { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(12)]
        string DataString7 { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(13)]
        string DataString8 { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(14)]
        string DataString9 { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(15)]
        string DataString10 { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// Members without explicit values number from 0 in declaration order. For example,
    /// AudioStatus_Error is 1, so inserting a member before it would change what native values
    /// mean.
    /// </summary>
    public enum enumAudioStatus
    {
        AudioStatus_OK,
        AudioStatus_Error
    }

    public enum enumCameraType
    {
        CameraType_Unknown,
        CameraType_Vicam,
        CameraType_IP,
        CameraType_VCS,
        CameraType_VSDKPLUGIN
    } ;

    public enum enumDriveState
    {
        DriveNotUsed,
        DriveUsed,
        DriveDisabled
    }

    /// <summary>
    /// Values after LocalDrive count up from 1, giving RemoteDrive 2 through UNCPath 5.
    /// InvalidDrive is listed last but set to 0, so default(enumDriveType) is InvalidDrive.
    /// </summary>
    public enum enumDriveType
    {
        LocalDrive = 1,
        RemoteDrive,
        CDRomDrive,
        RemovableDrive,
        UNCPath,
        InvalidDrive = 0
    }

    public enum enumInputStatus
    {
        InputStatusError,
        InputStatusActive,
        InputStatusInactive
    }

    /// <summary>
    /// Implicit numbering runs 0 to 11, from Input to AdamRelay, so the order must not change.
    /// </summary>
    public enum enumInputType
    {
        Input,
        VicamInput,
        VirtualInput,
        AlarmSimInput,
        GAAInput,
        GMAInput,
        FoyerCardInput,
        VicamOutput,
        PosInput,
        AtmPosInput,
        AdamInput,
        AdamRelay
    }

    public enum enumRecordingMode
    {
        RecordingMode_None,
        RecordingMode_Alarm,
        RecordingMode_PreAlarm,
        RecordingMode_Motion,
        RecordingMode_Continuous,
        RecordingMode_ContinuousAndPreAlarm,
        RecordingMode_PreMotion,
        RecordingMode_Manual
    }

    public enum tAudioComprAlg
    {
        AudUncompr,
        G726_PC,
        G726_Grabber,
        G711a,
        G711u,
        L16,
    }

    public enum tAudioSampleParams
    {
        K8b16m,
        K16b16m,
        K8b8m,
    }

    public enum tVideoComprAlg
    {
        VidUncompr,
        Jpeg,
        Mpeg4,
        Mpeg4_VCS,
        Bmp,
        TamperRef_v10,
        H264
    }

    /// <summary>
    /// With Pack 4 the struct holds a 4-byte enum followed by a 4-byte int, 8 bytes in all, with no
    /// padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tVideoSignalStatus
    {
        public tVideoSignalPresence signalPresence;
        public int nSignalQuality;
    }

    public enum tVideoSignalPresence
    {
        signal_unknown = 0x00,
        signal_present = 0x01,
        signal_not_present = 0x02,
    }

    /// <summary>
    /// Every non-zero value is a distinct bit, so a combined value splits by bitwise AND. For
    /// example, 5 &amp; 0x01 and 5 &amp; 0x04 are both non-zero, while 5 &amp; 0x02 is 0.
    /// </summary>
    public enum tVideoSignalQuality
    {
        signal_ok = 0x00,
        signal_too_bright = 0x01,
        signal_too_dark = 0x02,
        signal_too_noisy = 0x04,
        signal_tamper_detected = 0x08,
    }
}

namespace ConnectionServerLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Each part is a separate dispatch property, so a full version needs four calls.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("DBC16927-D9DE-4F4D-AEE7-63B285E8AB4A")]
    public interface IVersionInfo
    {
        [DispId(1)]
        int MajorPart { get; }

        [DispId(2)]
        int MinorPart { get; }

        [DispId(3)]
        int SubminorPart { get; }

        [DispId(4)]
        int BuildPart { get; }
    }

    [ComImportAttribute()]
    [GuidAttribute("B210EBD9-DE90-42D1-BFAF-402C23C78EE6")]
    public interface IVersionMgr
    {
        /// <summary>
        /// The returned interface pointer is wrapped as an IVersionInfo runtime-callable wrapper;
        /// its four parts are then read from that object.
        /// </summary>
        [DispId(1)]
        IVersionInfo VersionInfo { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
