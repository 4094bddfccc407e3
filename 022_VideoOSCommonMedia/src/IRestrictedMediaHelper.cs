using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Builds placeholder packets that stand in for video, audio or metadata that must not be
    /// shown. Sequence numbers are 16-bit and are supplied by the caller.
    /// </summary>
    public interface IRestrictedMediaHelper
    {
        /// <summary>
        /// Create the redacted video packet
        /// </summary>
        /// <param name="lockImage">The lock image binary data.</param>
        /// <param name="time">The time in the video.</param>
        /// <param name="seqNo">The sequence number.</param>
        /// <returns>Create a package to the server containing the redacting information.</returns>
        global::VideoOS.Platform.Primitives.ReadOnlySharedBuffer CreateRestrictedVideoDataPackage(byte[] lockImage, DateTime time, ushort seqNo);
        /// <summary>
        /// This gives an audio packet carrying silence at the given time, so the timeline stays
        /// continuous.
        /// </summary>
        global::VideoOS.Platform.Primitives.ReadOnlySharedBuffer CreateSilenceAudioPacket(DateTime time, ushort seqNo);
        global::VideoOS.Platform.Primitives.ReadOnlySharedBuffer CreateRestrictedMetadataPacket(DateTime time, ushort seqNo);
    }
}
