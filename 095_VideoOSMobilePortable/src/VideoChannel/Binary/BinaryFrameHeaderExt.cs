/*
 * Fixed-size sequential layouts for the extended binary frame header and the extension blocks that
 * can follow it in a frame. Most blocks are flat runs of 32-bit words, with GUIDs and 64-bit
 * timestamps where needed. The location block keeps a Fields bitmask, and the static helpers test
 * and set bits in it through a ref parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
	/// <summary>
	/// Totals 40 bytes, 16+8+4+4+2+2+4: against the 36-byte base header, it adds HeaderVersion
	/// before the flags and widens HeaderSizeBytes to 32 bits at the end.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	public struct BinaryFrameHeaderExt
	{
		public Guid VideoID;
		public UInt64 TimeStampUtcMs;
		public UInt32 FrameCount;
		public UInt32 FrameSizeBytes;
		public UInt16 HeaderVersion;
		public UInt16 HeaderExtensionFlags;
		public UInt32 HeaderSizeBytes;
	}

	/// <summary>
	/// Totals 24 bytes: two 32-bit words, then the 16-byte item GUID.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	public struct BinaryFrameHeaderExtCarouselInfo
	{
		public UInt32 HeaderSize;
		public UInt32 Version;
		public Guid ItemID;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct BinaryFrameHeaderExtLiveEvents
	{
		public UInt32 CurrentFlags;
		public UInt32 ChangedFlags;
	}

	[StructLayout(LayoutKind.Sequential, Size = 48)]
	public struct BinaryFrameHeaderExtLocation
	{
		public UInt32 Length;
		public UInt32 Version;
		public UInt32 Source;
		public UInt32 Reserved;
		public UInt32 Fields;
		public UInt32 Longitude;
		public UInt32 Latitude;
		public UInt32 Altitude;
		public UInt32 HorizontalAccuracy;
		public UInt32 VerticalAccuracy;
		public UInt32 Speed;
		public UInt32 Azimuth;
	}

	public static class BinaryFrameHeaderExtLocationExtensions
	{
		/// <summary>
		/// True only when every bit of flags is set in Fields: with Fields 0b0110, flags 0b0010
		/// gives true, but 0b0011 gives false. A zero flags value is always true.
		/// </summary>
		public static bool CheckForMask(ref BinaryFrameHeaderExtLocation header, BinaryFrameHeaderHelper.LocationMembersFlags flags)
		{
			return ((header.Fields & (uint)flags) == (uint)flags);
		}

		/// <summary>
		/// Only ORs bits in and never clears any, and ref is needed because the struct is a value
		/// type, so the caller's copy is the one changed.
		/// </summary>
		public static void SetMask(ref BinaryFrameHeaderExtLocation header, BinaryFrameHeaderHelper.LocationMembersFlags flags)
		{
			header.Fields = header.Fields | ((uint)flags);
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct BinaryFrameHeaderExtMotion
	{
		public UInt32 MotionDataHeaderSize;
		public UInt32 MotionAmmount;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct BinaryFrameHeaderExtNative
    {
        public UInt32 NativeDataHeaderSize;
        public UInt32 NativeDataExtensionFlags;
    }

	[StructLayout(LayoutKind.Sequential, Size = 10)]
    public struct NativeHeaderExtPlaybackSeq
    {
        public UInt64 SequenceId;
        public UInt16 HasMotion;
    }

	[StructLayout(LayoutKind.Sequential, Size = 16)]
    public struct NativeHeaderExtPlaybackSync
    {
		public UInt64 PrevousSyncTimeStamp;
		public UInt64 NextSyncTimeStamp;
    }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct BinaryFrameHeaderExtPlaybackEvents
	{
		public UInt32 CurrentFlags;
		public UInt32 ChangedFlags;
	}

	/// <summary>
	/// The only struct here without a fixed layout, and Data is a managed array reference, so its
	/// bytes are not stored inline.
	/// </summary>
	public struct NativeHeaderExtString
    {
        public uint State;
        public uint Length;
        public Byte[] Data;
    }

	[StructLayout(LayoutKind.Sequential, Size = 36)]
	public struct BinaryFrameHeaderExtStreamInfo
	{
		public UInt32 HeaderSize;
		public UInt32 Version;
		public UInt32 Reserved;
		public UInt32 Fields;
		public UInt32 TimeBetweenFrames;
		public UInt32 DataType;
		public UInt32 RotationFlags;
		public UInt32 InterlaceFlags;
		public UInt32 Error;
	}

	[StructLayout(LayoutKind.Sequential, Size = 48)]
	public struct BinaryFrameHeaderExtSizes
	{
		public Int32 SrcStrideX;
		public Int32 SrcStrideY;
		public Int32 SrcLeft;
		public Int32 SrcTop;
		public Int32 SrcRight;
		public Int32 SrcBottom;
		public Int32 DestStrideX;
		public Int32 DestStrideY;
		public UInt32 ResamplingTag;
		public Int32 Reserved0;
		public Int32 Reserved1;
		public Int32 Reserved2;
	}
}
