using System;

namespace VideoOS.DirectXMW.DirectSound
{
    /// <summary>
    /// Structure for a buffer position notify entry MW.
    /// </summary>
    public struct BufferPositionNotifyMW
    {
        /// <summary>
        /// Handle of the event to signal when the capture cursor reaches Offset.
        /// </summary>
        public IntPtr EventNotifyHandle;
        /// <summary>
        /// Byte offset within the capture buffer; should fall below BufferBytes.
        /// </summary>
        public Int32 Offset;
    }
    /// <summary>
    /// Structure for capture buffer description MW.
    /// </summary>
    public struct CaptureBufferDescriptionMW
    {
        /// <summary>
        /// Describes the audio data the capture buffer will hold; its sizes should agree with
        /// BufferBytes.
        /// </summary>
        public WaveFormatMW Format;
        public Int32 BufferBytes; /* Size, in bytes, of the capture buffer */
    }
    /// <summary>
    /// Structure for wave format MW.
    /// </summary>
    public struct WaveFormatMW
    {
        public short Channels;
        public Int32 SamplesPerSecond;
        public Int32 AverageBytesPerSecond;
        public short BlockAlign;
        public short BitsPerSample;
    }
}
