/*
 * Each overload passes every numeric field of one frame header or header extension struct through
 * EndiansInvertor.Invert and writes the result back through the ref parameter, changing the
 * caller's struct in place. This lets a header built in host byte order be written in the stream's
 * order, as ToByteArr does through its inverter delegate, or a received header be brought back to
 * host order. Fields are handled one by one and do not depend on each other, so their order within
 * a method does not matter. Flag fields such as Fields or HeaderExtensionFlags must be inverted
 * before CheckForMask-style tests read them.
 */
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    public static class BinaryFrameInvertor
    {
        /// <summary>
        /// Covers the six numeric fields of the basic main header, including the extension flags
        /// and header size that AddExtension builds up.
        /// </summary>
        public static void Invert(ref MainHeader header)
        {
            header.VideoID = EndiansInvertor.Invert(header.VideoID);
            header.TimeStampUtcMs = EndiansInvertor.Invert(header.TimeStampUtcMs);
            header.FrameCount = EndiansInvertor.Invert(header.FrameCount);
            header.FrameSizeBytes = EndiansInvertor.Invert(header.FrameSizeBytes);
            header.HeaderSizeBytes = EndiansInvertor.Invert(header.HeaderSizeBytes);
            header.HeaderExtensionFlags = EndiansInvertor.Invert(header.HeaderExtensionFlags);
        }

        /// <summary>
        /// The extended main header also carries HeaderVersion, which the basic header lacks. It
        /// must be inverted along with the size and flags, or the receiver reads a wrong version.
        /// </summary>
        public static void Invert(ref MainHeaderExt header)
        {
            header.VideoID = EndiansInvertor.Invert(header.VideoID);
            header.TimeStampUtcMs = EndiansInvertor.Invert(header.TimeStampUtcMs);
            header.FrameCount = EndiansInvertor.Invert(header.FrameCount);
            header.FrameSizeBytes = EndiansInvertor.Invert(header.FrameSizeBytes);
            header.HeaderVersion = EndiansInvertor.Invert(header.HeaderVersion);
            header.HeaderExtensionFlags = EndiansInvertor.Invert(header.HeaderExtensionFlags);
            header.HeaderSizeBytes = EndiansInvertor.Invert(header.HeaderSizeBytes);
        }

        /// <summary>
        /// All twelve fields are inverted, including the reserved ones. GenerateExtFromVideoParams
        /// copies the destination size into Reserved1 and Reserved2, so those values must be
        /// converted like the rest.
        /// </summary>
        public static void Invert(ref HeaderExtensionSize extensionSize)
        {
            extensionSize.SrcStrideX = EndiansInvertor.Invert(extensionSize.SrcStrideX);
            extensionSize.SrcStrideY = EndiansInvertor.Invert(extensionSize.SrcStrideY);
            extensionSize.SrcLeft = EndiansInvertor.Invert(extensionSize.SrcLeft);
            extensionSize.SrcTop = EndiansInvertor.Invert(extensionSize.SrcTop);
            extensionSize.SrcRight = EndiansInvertor.Invert(extensionSize.SrcRight);
            extensionSize.SrcBottom = EndiansInvertor.Invert(extensionSize.SrcBottom);
            extensionSize.DestStrideX = EndiansInvertor.Invert(extensionSize.DestStrideX);
            extensionSize.DestStrideY = EndiansInvertor.Invert(extensionSize.DestStrideY);
            extensionSize.ResamplingTag = EndiansInvertor.Invert(extensionSize.ResamplingTag);
            extensionSize.Reserved0 = EndiansInvertor.Invert(extensionSize.Reserved0);
            extensionSize.Reserved1 = EndiansInvertor.Invert(extensionSize.Reserved1);
            extensionSize.Reserved2 = EndiansInvertor.Invert(extensionSize.Reserved2);
        }

        /// <summary>
        /// Live events carry only the current and changed status flag words.
        /// </summary>
        public static void Invert(ref HeaderExtensionLiveEvents extensionLive)
        {
            extensionLive.CurrentFlags = EndiansInvertor.Invert(extensionLive.CurrentFlags);
            extensionLive.ChangedFlags = EndiansInvertor.Invert(extensionLive.ChangedFlags);
        }
        
        /// <summary>
        /// Holds the same two flag words that GenerateFromEvents copies from
        /// PlaybackStatusEventArgs.
        /// </summary>
        public static void Invert(ref HeaderExtensionPlaybackEvents extensionPlayback)
        {
            extensionPlayback.CurrentFlags = EndiansInvertor.Invert(extensionPlayback.CurrentFlags);
            extensionPlayback.ChangedFlags = EndiansInvertor.Invert(extensionPlayback.ChangedFlags);
        }

        /// <summary>
        /// The reserved fields are inverted too, so the whole struct is in one byte order.
        /// </summary>
        public static void Invert(ref HeaderExtensionPlaybackInfo extensionPlaybackInfo)
        {
            extensionPlaybackInfo.RequestedTimeStampUtcMs = EndiansInvertor.Invert(extensionPlaybackInfo.RequestedTimeStampUtcMs);
            extensionPlaybackInfo.Reserved0 = EndiansInvertor.Invert(extensionPlaybackInfo.Reserved0);
            extensionPlaybackInfo.Reserved1 = EndiansInvertor.Invert(extensionPlaybackInfo.Reserved1);
        }
        
        /// <summary>
        /// Covers the size, version and item identifier of the carousel extension.
        /// </summary>
        public static void Invert(ref HeaderExtensionCarouselInfo extensionCarouselInfo)
        {
            extensionCarouselInfo.HeaderSize = EndiansInvertor.Invert(extensionCarouselInfo.HeaderSize);
            extensionCarouselInfo.Version = EndiansInvertor.Invert(extensionCarouselInfo.Version);
            extensionCarouselInfo.ItemID = EndiansInvertor.Invert(extensionCarouselInfo.ItemID);
        }

        /// <summary>
        /// The header size and flags here are the totals that AddExtension accumulates for the
        /// native extensions.
        /// </summary>
        public static void Invert(ref HeaderExtensionNative extensionNative)
        {
            extensionNative.NativeDataHeaderSize = EndiansInvertor.Invert(extensionNative.NativeDataHeaderSize);
            extensionNative.NativeDataExtensionFlags = EndiansInvertor.Invert(extensionNative.NativeDataExtensionFlags);
        }

        /// <summary>
        /// Both timestamps are the ulong values that GenerateFromVideoData derives from the sync
        /// data.
        /// </summary>
        public static void Invert(ref HeaderExtensionNativePlaybackSync extPlaybackSync)
        {
            extPlaybackSync.PrevousSyncTimeStamp = EndiansInvertor.Invert(extPlaybackSync.PrevousSyncTimeStamp);
            extPlaybackSync.NextSyncTimeStamp = EndiansInvertor.Invert(extPlaybackSync.NextSyncTimeStamp);
        }

        /// <summary>
        /// HasMotion is a ushort holding 1 or 0, so it is inverted as a two-byte value.
        /// </summary>
        public static void Invert(ref HeaderExtensionNativePlaybackMotionSeq extPlaybackMotionSeq)
        {
            extPlaybackMotionSeq.SequenceId = EndiansInvertor.Invert(extPlaybackMotionSeq.SequenceId);
            extPlaybackMotionSeq.HasMotion = EndiansInvertor.Invert(extPlaybackMotionSeq.HasMotion);
        }

        /// <summary>
        /// Only State and Length change. The Data array is left as it is, so its bytes keep their
        /// order.
        /// </summary>
        public static void Invert(ref HeaderExtensionNativeString extString)
        {
            extString.State = EndiansInvertor.Invert(extString.State);
            extString.Length = EndiansInvertor.Invert(extString.Length);
        }

        /// <summary>
        /// Altitude holds a signed centimetre value stored in a UInt32 field, so inverting it as
        /// unsigned keeps its bit pattern intact. Fields must be in host order before CheckForMask
        /// is called on it.
        /// </summary>
        public static void Invert(ref HeaderExtensionLocationInfo headerLocationInfo)
        {
            headerLocationInfo.Length = EndiansInvertor.Invert(headerLocationInfo.Length);
            headerLocationInfo.Version = EndiansInvertor.Invert(headerLocationInfo.Version);
            headerLocationInfo.Source = EndiansInvertor.Invert(headerLocationInfo.Source);
            headerLocationInfo.Reserved = EndiansInvertor.Invert(headerLocationInfo.Reserved);
            headerLocationInfo.Fields = EndiansInvertor.Invert(headerLocationInfo.Fields);
            headerLocationInfo.Longitude = EndiansInvertor.Invert(headerLocationInfo.Longitude);
            headerLocationInfo.Latitude = EndiansInvertor.Invert(headerLocationInfo.Latitude);
            headerLocationInfo.Altitude = EndiansInvertor.Invert(headerLocationInfo.Altitude);
            headerLocationInfo.HorizontalAccuracy = EndiansInvertor.Invert(headerLocationInfo.HorizontalAccuracy);
            headerLocationInfo.VerticalAccuracy = EndiansInvertor.Invert(headerLocationInfo.VerticalAccuracy);
            headerLocationInfo.Speed = EndiansInvertor.Invert(headerLocationInfo.Speed);
            headerLocationInfo.Azimuth = EndiansInvertor.Invert(headerLocationInfo.Azimuth);
        }

        /// <summary>
        /// Covers the whole stream info struct, including the Fields bitmask tested by
        /// HeaderExtensionStreamInfoExtensions.CheckForMask.
        /// </summary>
        public static void Invert(ref HeaderExtensionStreamInfo extensionStreamInfo)
        {
            extensionStreamInfo.HeaderSize = EndiansInvertor.Invert(extensionStreamInfo.HeaderSize);
            extensionStreamInfo.Version = EndiansInvertor.Invert(extensionStreamInfo.Version);
            extensionStreamInfo.Reserved = EndiansInvertor.Invert(extensionStreamInfo.Reserved);
            extensionStreamInfo.Fields = EndiansInvertor.Invert(extensionStreamInfo.Fields);
            extensionStreamInfo.FramesCount = EndiansInvertor.Invert(extensionStreamInfo.FramesCount);
            extensionStreamInfo.TimeBetweenFrames = EndiansInvertor.Invert(extensionStreamInfo.TimeBetweenFrames);
            extensionStreamInfo.DataType = EndiansInvertor.Invert(extensionStreamInfo.DataType);
            extensionStreamInfo.Flags = EndiansInvertor.Invert(extensionStreamInfo.Flags);
            extensionStreamInfo.Profile = EndiansInvertor.Invert(extensionStreamInfo.Profile);
            extensionStreamInfo.Level = EndiansInvertor.Invert(extensionStreamInfo.Level);
            extensionStreamInfo.Constrains = EndiansInvertor.Invert(extensionStreamInfo.Constrains);
            extensionStreamInfo.Compatibility = EndiansInvertor.Invert(extensionStreamInfo.Compatibility);
        }

        /// <summary>
        /// The dynamic info struct is handled by the same pattern: type, count, size and version.
        /// </summary>
        public static void Invert(ref HeaderExtensionDynamicInfo extensionStreamInfo)
        {
            extensionStreamInfo.DataType = EndiansInvertor.Invert(extensionStreamInfo.DataType);
            extensionStreamInfo.DataCount = EndiansInvertor.Invert(extensionStreamInfo.DataCount);
            extensionStreamInfo.HeaderSize = EndiansInvertor.Invert(extensionStreamInfo.HeaderSize);
            extensionStreamInfo.Version = EndiansInvertor.Invert(extensionStreamInfo.Version);
        }

        /// <summary>
        /// Only the error code and item identifier of the device state header are inverted.
        /// </summary>
        public static void Invert(ref HeaderTypeDeviceStateInfo extensionStreamInfo)
        {
            extensionStreamInfo.ErrorCode = EndiansInvertor.Invert(extensionStreamInfo.ErrorCode);
            extensionStreamInfo.ItemID = EndiansInvertor.Invert(extensionStreamInfo.ItemID);
        }
    }
}
