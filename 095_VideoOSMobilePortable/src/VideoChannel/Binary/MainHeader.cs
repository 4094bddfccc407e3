using System;
using System.Runtime.InteropServices;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    /// <summary>
    /// VideoData header
    /// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 36)]
    public struct MainHeader
    {
        /// <summary>
        /// Size in bytes of this header on the wire.
        /// </summary>
        public const int StandardHeaderSize = 36;

        /// <summary>
        /// Takes the fields of an extended header; the header size must fit in 16 bits.
        /// </summary>
        public void InitFromExtended(MainHeaderExt header)
        {
            VideoID = header.VideoID;
            TimeStampUtcMs = header.TimeStampUtcMs;
            FrameCount = header.FrameCount;
            FrameSizeBytes = header.FrameSizeBytes;
            HeaderSizeBytes = (ushort)header.HeaderSizeBytes;
            HeaderExtensionFlags = header.HeaderExtensionFlags;
        }

		///<summary>
		///Identify the video stream
		///</summary>
		public Guid VideoID;
		
		///<summary>
		///Some individual frame identification based on requested timestamp including ms.
		///It is the same id as is used in jpeg headers as VideoData.FrameID, in bitmap headers and also
		/// frame seq id in native header extension attached to header
		///</summary>
		public ulong TimeStampUtcMs;
		
		///<summary>
		///These are frame identification numbers that have nothing to do with time stamps, counts from
		///0 in player instances up to U32M and repeats.  Will be replaced as the frame identification
		///in a later header version.  Each image format has this frame identification as well as any image
		///header specific frame identification fields such as the frame identification in a jpeg or native
		///	header extension.
		///</summary>
		public uint FrameCount;
		
		///<summary>
		///Size of the data part, not including this header, requested header extensions, or the variable header extension data
		///or possibly add extra data at the end of the frame data.
		///</summary>
		public uint FrameSizeBytes;
		
		///<summary>
		///frame data header total size in bytes including header extensions.
		///Is equal to <code>sizeof(MainHeader) + header_extensions_size_requested_by_client</code>
		///UnityEngine has started to use U16 to save some memory allocations, hopefully will work as long as 
		///Unity is used, UnityEngine added 2014-07-25, definition should be changed to U32 if 64k is insufficient
		///in the future.
		///</summary>
		public ushort HeaderSizeBytes;
		
		///<summary>
		///Indicates which header extensions are being sent.  Use HeaderSizeBytes instead if you need the total size in bytes
		///after you've parsed the header.
		///This is now guaranteed to be the byte offset of any attached variable sized header extension.  Why?  Because if a variable
		///sized header extension was present, this value is no longer treated as a set of bitfields, but simply as a byte offset.
		///The attached, variable sized header extension MUST come first among the set of attached header extensions, nothing can precede
		///it, to ensure that HeaderExtensionFlags can be treated consistenly regardless of whether or not it is bit flags or an attached
		///header extension offset.
		///</summary>
		public ushort HeaderExtensionFlags;
    }

    /// <summary>
    /// VideoData header
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 40)]
    public struct MainHeaderExt
    {
        /// <summary>
        /// Size in bytes of this header on the wire.
        /// </summary>
        public const int ExtendedHeaderSize = 40;

        /// <summary>
        /// HeaderExtensionFlags bit of an attached HeaderExtensionLocationInfo.
        /// </summary>
        public const ushort ExtensionFlagLocationInfo = (ushort)BinaryFrameHeaderHelper.HeaderExtensionFlags.LOCATION;

        ///<summary>
        ///Identify the video stream
        ///</summary>
        public Guid VideoID;

        ///<summary>
        ///Some individual frame identification based on requested timestamp including ms.
        ///It is the same id as is used in jpeg headers as VideoData.FrameID, in bitmap headers and also
        /// frame seq id in native header extension attached to header
        ///</summary>
        public ulong TimeStampUtcMs;

        ///<summary>
        ///These are frame identification numbers that have nothing to do with time stamps, counts from
        ///0 in player instances up to U32M and repeats.  Will be replaced as the frame identification
        ///in a later header version.  Each image format has this frame identification as well as any image
        ///header specific frame identification fields such as the frame identification in a jpeg or native
        ///	header extension.
        ///</summary>
        public uint FrameCount;

        ///<summary>
        ///Size of the data part, not including this header, requested header extensions, or the variable header extension data
        ///or possibly add extra data at the end of the frame data.
        ///</summary>
        public uint FrameSizeBytes;

        ///<summary>
        /// header version used by versions &lt; 8 as SIZE_OF_V6; UnityEngine has started to use U16 to save some memory allocations, hopefully will work as long as 
        /// Unity is used. UnityEngine added 2014-07-25, definition should be changed to U32 if 64k is insufficient
        /// in the future.
        ///</summary>
        public ushort HeaderVersion;

        ///<summary>
        ///Indicates which header extensions are being sent.  Use HeaderSizeBytes instead if you need the total size in bytes
        ///after you've parsed the header.
        ///This is now guaranteed to be the byte offset of any attached variable sized header extension.  Why?  Because if a variable
        ///sized header extension was present, this value is no longer treated as a set of bitfields, but simply as a byte offset.
        ///The attached, variable sized header extension MUST come first among the set of attached header extensions, nothing can precede
        ///it, to ensure that HeaderExtensionFlags can be treated consistenly regardless of whether or not it is bit flags or an attached
        ///header extension offset.
        ///</summary>
        public ushort HeaderExtensionFlags;

        ///<summary>
        ///frame data header total size in bytes including all header extensions. Is equal to <code>sizeof(MainHeader) + header_extensions_size_requested_by_client</code>
        ///</summary>
        public uint HeaderSizeBytes;
    }
}
