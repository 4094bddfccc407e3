using System;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Represents a simple frame using DateTime to provide frame timestamps and determine if the frame is a "key" frame.
    /// </summary>
    public interface IFrameSimple
    {
        /// <summary>
        /// Time at which the frame was captured.
        /// </summary>
        DateTime Timestamp { get; }

        /// <summary>
        /// Timestamp used to line this frame up with other streams.
        /// </summary>
        DateTime SyncTimestamp { get; }

        /// <summary>
        /// True when the frame decodes without earlier frames.
        /// </summary>
        bool IsKeyframe { get; }

        /// <summary>
        /// Key frame flag for a frame that carries no image data.
        /// </summary>
        bool IsNullKeyframe { get; }

        /// <summary>
        /// Sequence counter; as a ushort it wraps from 65535 back to 0.
        /// </summary>
        ushort SequenceNumber { get; }

        /// <summary>
        /// Length of the frame payload in bytes.
        /// </summary>
        ulong FrameDataLength { get; }
    }
}
