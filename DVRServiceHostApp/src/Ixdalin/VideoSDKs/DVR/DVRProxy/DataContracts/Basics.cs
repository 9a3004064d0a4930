/*
 * COM interop data types for items delivered by the DVR proxy. IItem is the common base with
 * timestamp, ItemType and a key-item flag, and IImageItem, IAudioItem and IAppDataItem add a
 * payload for each kind. Image items can carry an IMotionInfo, and the enums name codecs, sample
 * formats and motion kinds by their integer positions. Each derived ComImport interface repeats
 * IItem's three members ahead of its own, because the vtable of an imported interface is built
 * only from the members declared on it.
 */
namespace Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComImport, Guid("7D2A576E-0C8A-4982-9A16-964E17470D1C")]
    public interface IAppDataItem : IItem
    {
        DateTime timestamp
        {
            [DispId(1610743808)]
            get;
        }

        ItemType ItemType
        {
            [DispId(1610743809)]
            get;
        }

        bool IsKeyItem
        {
            [DispId(1610743810)]
            get;
        }

        uint DeviceId  // read only
        {
            [DispId(1610743812)]
            get;
        }

        string RecordName  // read only
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1610743813)]
            get;
        }

        /// <summary>
        /// Both alarm times cross COM as DATE values, which carry no time zone.
        /// </summary>
        DateTime StartTimeOfAlarm  // read only
        {
            [DispId(1610743814)]
            get;
        }

        DateTime EndTimeOfAlarm  // read only
        {
            [DispId(1610743815)]
            get;
        }

        /// <summary>
        /// Returned as a SAFEARRAY of VARIANTs, so each element is a boxed value whose runtime type
        /// must be checked before use.
        /// </summary>
        object[] Fields
        {
            [DispId(1610743816)]
            get;
        }
    }

    /// <summary>
    /// Values run 0 to 5 by position; MPEG2 lacks the prefix but is still 5, and reordering would
    /// shift every later value.
    /// </summary>
    [Guid("A9CFBD42-DB1B-487E-94ED-B53983BCDD99")]
    public enum AudioComprType
    {
        AudioComprType_AudUncompr,
        AudioComprType_G726_PC,
        AudioComprType_G726_Grabber,
        AudioComprType_G711a,
        AudioComprType_G711u,
        MPEG2,
    }

    [Guid("5FFDA715-4931-4EE9-A32B-087BA953E18B")]
    public enum AudioSampleType
    {
        AudioSampleType_K8b16m,
        AudioSampleType_K16b16m,
        AudioSampleType_K8b8m,
    }

    [ComImport, Guid("D8C32195-57C2-4D82-8CB7-E384573DF445")]
    public interface IAudioItem : IItem
    {
        DateTime timestamp
        {
            [DispId(1610743808)]
            get;
        }

        ItemType ItemType
        {
            [DispId(1610743809)]
            get;
        }

        bool IsKeyItem
        {
            [DispId(1610743810)]
            get;
        }

        AudioComprType ComprType
        {
            [DispId(1610743812)]
            get;
        }

        AudioSampleType SampleType
        {
            [DispId(1610743813)]
            get;
        }

        byte[] AudioData
        {
            [DispId(1610743814)]
            get;
        }
    }

    [ComImport, Guid("DB426AE4-43DF-4927-A637-4B9EDB57E65A")]
    public interface IImageItem : IItem
    {
        DateTime timestamp
        {
            [DispId(1610743808)]
            get;
        }

        ItemType ItemType
        {
            [DispId(1610743809)]
            get;
        }

        bool IsKeyItem
        {
            [DispId(1610743810)]
            get;
        }

        VideoComprType ComprType
        {
            [DispId(1610743812)]
            get;
        }

        int FrameNumber
        {
            [DispId(1610743813)]
            get;
        }

        byte[] ImageData
        {
            [DispId(1610743814)]
            get;
        }

        /// <summary>
        /// Check MotionType before relying on DimX, DimY and MotionData; value 0 is
        /// MotionInfoType_None.
        /// </summary>
        IMotionInfo MotionInfo
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1610743815)]
            get;
        }
    }

    /// <summary>
    /// Read ItemType to choose which derived interface to cast an item to; the cast queries the COM
    /// object for that interface.
    /// </summary>
    [ComImport, Guid("7BB51921-14B1-43BC-A940-64CDE3552777")]
    public interface IItem
    {
        DateTime timestamp
        {
            [DispId(1610743808)]
            get;
        }

        ItemType ItemType
        {
            [DispId(1610743809)]
            get;
        }

        bool IsKeyItem
        {
            [DispId(1610743810)]
            get;
        }
    }

    /// <summary>
    /// DispId 0 is the COM default-value id, matching DefaultMember, so a late-bound read of the
    /// object itself yields MotionType.
    /// </summary>
    [ComImport, Guid("66B67A09-8E0A-44F3-B196-1193BC6E1B2C"), DefaultMember("MotionType")]
    public interface IMotionInfo
    {
        MotionInfoType MotionType
        {
            [DispId(0)]
            get;
        }

        int DimX
        {
            [DispId(1)]
            get;
        }

        int DimY
        {
            [DispId(2)]
            get;
        }

        byte[] MotionData
        {
            [DispId(3)]
            get;
        }
    }

    /// <summary>
    /// Explicit 0 for Image, then Audio 1, Event 2 and AppData 3 by position.
    /// </summary>
    [Guid("8B51B7F4-7D52-4E25-A0E2-02BF0F98D596")]
    public enum ItemType
    {
        ItemType_Image = 0,
        ItemType_Audio,
        ItemType_Event,
        ItemType_AppData
    }

    [Guid("F802020D-0D07-4953-BB17-F14F98D162BF")]
    public enum MotionInfoType
    {
        MotionInfoType_None = 0,
        MotionInfoType_ChangedCells,
        MotionInfoType_IVND
    }

    /// <summary>
    /// Explicit 0 for Raw; the rest follow by position, so H264 is 6.
    /// </summary>
    [Guid("312B143B-06D6-4262-9B93-28DA812828C7")]
    public enum VideoComprType
    {
        VideoComprType_Raw = 0,
        VideoComprType_Jpeg,
        VideoComprType_Mpeg4,
        VideoComprType_Mpeg4VCS,
        VideoComprType_Bmp,
        VideoComprType_TamperRef_v10,
        VideoComprType_H264,
    }
}
