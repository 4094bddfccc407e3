using System;
using System.Runtime.InteropServices;
using System.Text;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    /// <summary>
    /// Config data header
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 24)]
    public struct HeaderExtensionCarouselInfo
    {
        ///Size of this header (at least 24 bytes)
        public uint HeaderSize;

        ///Version of the header, current version is 1
        public uint Version;

        ///ID of the item.
        public Guid ItemID;
    }

    /// <summary>
    /// Dynamic Info Extension header
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 16)]
    public struct HeaderExtensionDynamicInfo
    {
        ///Size of this header
        public uint HeaderSize;

        ///Version of the header
        public uint Version;

        ///The size of the dynamic data array
        public uint DataCount;

        /// The data type of the dynamic data array.
        /// 0 - bounding boxes, data is Protocol.MetaData.Rects
        /// 1 - string. Data is Protocol.MetaData.XString
        /// 2 - Protocol.MetaData.XString and Protocol.MetaData.Rects nesting
        /// 3 - Protocol.MetaData.Rects and Protocol.MetaData.XString nesting
        public uint DataType;
    }

    /// <summary>
    /// Video Data header extension for live events
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 8)]
    public struct HeaderExtensionLiveEvents
    {
        ///Current flags
        public uint CurrentFlags;

        /// Changed flags (where set bits mean changed flags)
        public uint ChangedFlags;
    }

    /// <summary>
    /// Video data extension information regarding location
    /// Refer to Gps.cs for description of some fields 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 48)]
    public struct HeaderExtensionLocationInfo
    {
        /// <summary>
        /// Size in bytes of this extension on the wire.
        /// </summary>
        public const int LocationInfoSize = 48;

        ///Size of this header (48 bytes)
        public uint Length;

        ///Version of the header
        public uint Version;

        /// Source of the location data
        public uint Source;

        /// reserved for alignment
        public uint Reserved;

        /// Indicates what fields are present
        public uint Fields;

        /// Longitude in degrees fixed point 1000000 digits after the decimal point or Gps.Undefined
        public uint Longitude;

        /// Latitude in degrees fixed point 1000000 digits after the decimal point or Gps.Undefined
        public uint Latitude;

        /// Altitude in meters relative to the WGS 84 ellipsoid, fixed point 1000 digits after the decimal point or Gps.Undefined
        public uint Altitude;

        /// Horizontal accuracy in meters relative fixed point 1000 digits after the decimal point or Gps.Undefined
        public uint HorizontalAccuracy;

        /// Vertical accuracy in meters relative fixed point 1000 digits after the decimal point or Gps.Undefined
        public uint VerticalAccuracy;

        ///  Speed in meters per second relative fixed point 1000 digits after the decimal point or Gps.Undefined
        public uint Speed;

        /// Azimuth  in degrees, fixed point 1000 digits after the decimal point or Gps.Undefined
        public uint Azimuth;
    }

    /// <summary>
    /// Video data extension
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 8)]
    public struct HeaderExtensionMotionEvents
    {
        ///The size of the Motion Data field for this header extension
        ///This contains the amount of motion detection zones used.  Motion Data contains 1 byte per zone.  
        ///0 indicates that no motion was found in the zone, 1 indicates that motion was found in the zone.
        ///Byte 0..MotionAmmount contains the motion zone data
        public uint MotionDataHeaderSize;

        /// The ammount of motion detection zones used.
        public uint MotionAmmount; 

    }

    /// <summary>
    /// Video Data header extension
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 8)]
    public struct HeaderExtensionNative
    {
        ///Size of this header
        public uint NativeDataHeaderSize;
        /// Extension flags for the data (used by each underlying video type -- prior to SDK 15, all were implicitly JPEG type)
        public uint NativeDataExtensionFlags;   // This identifies the underlying data type
    }

    /// <summary>
    /// Video Data header extension from MeltaLio Enterprise version 10.2, 
    /// this structure lacks dummy frame seq id. 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 10)]
    public struct HeaderExtensionNativePlaybackMotionSeq
    {
        /// Sequence id of dummy frame associated with motion information.
        public ulong SequenceId;

        /// Indicates whether there's a motion or not.
        public ushort HasMotion; 

    }

    /// <summary>
    /// Video Data header extension
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 16)]
    public struct HeaderExtensionNativePlaybackSync
    {
        ///Time stamp of last distinctly filled sync info available in query response.
        public ulong PrevousSyncTimeStamp;

        ///Time stamp of first distinctly filled sync info available in query response.
        public ulong NextSyncTimeStamp;
    }

    /// <summary>
    /// Mobile specific extension for per-frame string information
    /// </summary>
    public struct HeaderExtensionNativeString
    {
        /// <summary>
        /// The layout is not fixed and Data is an array reference, so this struct cannot be copied
        /// as a flat binary block.
        /// </summary>
        public uint State;                     // Indicates the zone is being actively displayed or not
        /// <summary>
        /// Gives the number of characters, which applies to Data.
        /// </summary>
        public uint Length;                    // Character count
        public byte[] Data;
    }

    /// <summary>
    /// Video data extension
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 8)]
    public struct HeaderExtensionPlaybackEvents
    {
        ///Current flags
        public uint CurrentFlags;

        /// Changed flags (where set bits mean changed flags)
        public uint ChangedFlags;
    }

    /// <summary>
    /// Playback Info Extension header
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size=16)]
    public struct HeaderExtensionPlaybackInfo
    {
        ///Requested time stamp in milliseconds UTC
        public ulong RequestedTimeStampUtcMs;

        /// reserved
        public Int32 Reserved0;

        /// reserved
        public Int32 Reserved1;
    }

    /// <summary>
    /// Size info to allow clients to repackage images in their expected formats
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size=48)]
    public struct HeaderExtensionSize
    {
        /// <summary>
        /// Twelve 4-byte fields make 48 bytes, matching the declared Size.
        /// </summary>
        public Int32 SrcStrideX;
        public Int32 SrcStrideY;

        public Int32 SrcLeft;
        public Int32 SrcTop;
        public Int32 SrcRight;
        public Int32 SrcBottom;

        /// <summary>
        /// Destination strides, next to the source strides and source rectangle above, let a client
        /// repack the image.
        /// </summary>
        public Int32 DestStrideX;
        public Int32 DestStrideY;

        /// <summary>
        /// The three reserved fields pad the struct to 48 bytes. Removing them would break the
        /// declared size.
        /// </summary>
        public uint ResamplingTag;  // how it is resampled, if at all (nearest-neighbour, bilinear, bicubic, etc)
        public Int32 Reserved0;
        public Int32 Reserved1;
        public Int32 Reserved2;
    }

    /// <summary>
    /// StreamInfo extension
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 52)]
    public struct HeaderExtensionStreamInfo
    {
        ///Size of this header (at least 52 bytes)
        public uint HeaderSize;

        ///Version of the header, current version is 1
        public uint Version;

        ///Reserved for structure aligning
        public uint Reserved;

        ///Identify which variable have values
        public uint Fields;
        
        ///Amount of time between frames
        ///This is in milliseconds or 0 if too small to split into whole milliseconds
        public uint TimeBetweenFrames;

        ///Type of data
        ///>= 20 "VCDS"
        public uint DataType;

        ///Flags about the stream 			
        ///>= 20 0x00000001 Mono
        public uint Flags;

        ///Encoder Profile
        public uint Profile;

        ///Encoder Level
        public uint Level;

        ///Bitstream Compatibility
        public uint Compatibility;

        ///Constrains
        public ulong Constrains;

        ///Total number of frames
        public uint FramesCount;
    }

    /// <summary>
    /// Device state info header type
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 24)]
    public struct HeaderTypeDeviceStateInfo
    {
        ///ID of the item.
        public Guid ItemID;

        ///Some error code. Currently doesn't have any usage.
        public uint ErrorCode;

        ///Field reserved for aligning
        public uint Reseved;
    }
}
