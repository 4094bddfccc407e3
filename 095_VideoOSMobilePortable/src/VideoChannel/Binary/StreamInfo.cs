/*
 * Holds the description of a frame's stream. ConvertTo copies it into a new header extension that
 * gets the class's fixed size and version, together with a field mask.
 */
using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    /// <summary>
    /// Stream description of a frame; converts to the stream-info header extension, where the
    /// Fields mask marks which values are present.
    /// </summary>
    public class StreamInfo
    {
        /// <summary>
        /// Size of HeaderExtensionStreamInfo in bytes.
        /// </summary>
        public const UInt32 HeaderSize = 52;

        /// <summary>
        /// Written into every header that ConvertTo builds, together with the 52-byte HeaderSize.
        /// </summary>
        public const UInt32 Version = 1;

        public HeaderExtensionStreamInfo ConvertTo()
        {
            var header = new HeaderExtensionStreamInfo
            {
                HeaderSize = HeaderSize,
                Version = Version,
                TimeBetweenFrames = TimeBetweenFrames,
                DataType = (UInt32)DataType,
                Flags = Flags,
                Profile = Profile,
                Level = Level,
                FramesCount = FramesCount
            };
            // The mask always lists the same six fields whatever their values, so a property left
            // at zero is still marked as present.
            header.SetMask(BinaryFrameHeaderHelper.StreamInfoFieldsFlags.TimeBetweenFrames
                           | BinaryFrameHeaderHelper.StreamInfoFieldsFlags.DataType
                           | BinaryFrameHeaderHelper.StreamInfoFieldsFlags.Flags
                           | BinaryFrameHeaderHelper.StreamInfoFieldsFlags.Profile
                           | BinaryFrameHeaderHelper.StreamInfoFieldsFlags.Level
                           | BinaryFrameHeaderHelper.StreamInfoFieldsFlags.FramesCount);
            return header;
        }

        /// <summary>
        /// An enum here; ConvertTo casts it to UInt32 for the header.
        /// </summary>
        public RawDataType DataType { get; set; }
        public UInt32 TimeBetweenFrames { get; set; }
        public UInt32 Profile { get; set; }
        public UInt32 Level { get; set; }
        public UInt32 Flags { get; set; }
        public UInt32 FramesCount { get; set; }
    }
}
