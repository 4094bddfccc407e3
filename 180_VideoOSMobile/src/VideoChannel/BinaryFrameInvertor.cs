/*
 * Reverses the byte order of the numeric fields of each binary frame header and extension struct
 * in place, with one overload per struct type and an Invert extension applied to every field.
 * Callers use it to convert between host order and network order, either before serializing or
 * right after reading raw bytes. For the string extension, only the fixed-size State and Length
 * fields are swapped, and the Data bytes are left as they are.
 */
using NativeHeaderExtPlaybackSeq = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtPlaybackSeq;
using NativeHeaderExtPlaybackSync = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtPlaybackSync;
using NativeHeaderExtString = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtString;
using VideoOS.Mobile.Utilities;

#region BinaryFrameHeader types
using BinaryFrameHeader = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeader;
using BinaryFrameHeaderExtSizes = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtSizes;
using BinaryFrameHeaderExtLiveEvents = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtLiveEvents;
using BinaryFrameHeaderExtPlaybackEvents = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtPlaybackEvents;
using BinaryFrameHeaderExtNative = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtNative;
#endregion


namespace VideoOS.Mobile.VideoChannel
{
    public static class BinaryFrameInvertor
    {
        public static void Invert(ref BinaryFrameHeader header)
        {
            // All six header fields are swapped, including HeaderSizeBytes and
            // HeaderExtensionFlags. Those two fields are built up by AddExtension, so they must be
            // read in host order before this runs.
            header.VideoID = header.VideoID.Invert();
            header.TimeStampUtcMs = header.TimeStampUtcMs.Invert();
            header.FrameCount = header.FrameCount.Invert();
            header.FrameSizeBytes = header.FrameSizeBytes.Invert();
            header.HeaderSizeBytes = header.HeaderSizeBytes.Invert();
            header.HeaderExtensionFlags = header.HeaderExtensionFlags.Invert();
        }

        /// <summary>
        /// Every field is swapped, including ResamplingTag and the three Reserved fields, so the
        /// struct is converted consistently in either direction.
        /// </summary>
        public static void Invert(ref BinaryFrameHeaderExtSizes extSizes)
        {
            extSizes.SrcStrideX = extSizes.SrcStrideX.Invert();
            extSizes.SrcStrideY = extSizes.SrcStrideY.Invert();

            extSizes.SrcLeft = extSizes.SrcLeft.Invert();
            extSizes.SrcTop = extSizes.SrcTop.Invert();
            extSizes.SrcRight = extSizes.SrcRight.Invert();
            extSizes.SrcBottom = extSizes.SrcBottom.Invert();

            extSizes.DestStrideX = extSizes.DestStrideX.Invert();
            extSizes.DestStrideY = extSizes.DestStrideY.Invert();
            extSizes.ResamplingTag = extSizes.ResamplingTag.Invert();
            extSizes.Reserved0 = extSizes.Reserved0.Invert();
            extSizes.Reserved1 = extSizes.Reserved1.Invert();
            extSizes.Reserved2 = extSizes.Reserved2.Invert();
        }

        /// <summary>
        /// Only the two flag words exist here. The playback-events overload below mirrors this one
        /// for its own struct.
        /// </summary>
        public static void Invert(ref BinaryFrameHeaderExtLiveEvents extLive)
        {
            extLive.CurrentFlags = extLive.CurrentFlags.Invert();
            extLive.ChangedFlags = extLive.ChangedFlags.Invert();
        }

        public static void Invert(ref BinaryFrameHeaderExtPlaybackEvents extPlayback)
        {
            extPlayback.CurrentFlags = extPlayback.CurrentFlags.Invert();
            extPlayback.ChangedFlags = extPlayback.ChangedFlags.Invert();
        }

        public static void Invert(ref BinaryFrameHeaderExtNative extNative)
        {
            extNative.NativeDataHeaderSize = extNative.NativeDataHeaderSize.Invert();
            extNative.NativeDataExtensionFlags = extNative.NativeDataExtensionFlags.Invert();
        }

        /// <summary>
        /// The two 64-bit timestamps filled from TimeConverter values are swapped.
        /// </summary>
        public static void Invert(ref NativeHeaderExtPlaybackSync extPlaybackSync)
        {
            extPlaybackSync.PrevousSyncTimeStamp = extPlaybackSync.PrevousSyncTimeStamp.Invert();
            extPlaybackSync.NextSyncTimeStamp = extPlaybackSync.NextSyncTimeStamp.Invert();
        }

        public static void Invert(ref NativeHeaderExtPlaybackSeq extPlaybackSeq)
        {
            // HasMotion is a 0/1 value but is still swapped as a full field, like SequenceId.
            extPlaybackSeq.SequenceId = extPlaybackSeq.SequenceId.Invert();
            extPlaybackSeq.HasMotion = extPlaybackSeq.HasMotion.Invert();
        }

        public static void Invert(ref NativeHeaderExtString extString)
        {
            // Data is a plain byte sequence and needs no swapping. Length must be in host order
            // before it is used as a count, which is why ExtractFromByteArr calls this before
            // reading Data.
            extString.State = extString.State.Invert();
            extString.Length = extString.Length.Invert();
        }
    }
}
