using System;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// What the stream collector found out about the last packet of a raw driver stream.
    /// </summary>
    public class RawFrameInfo
    {
        public RawFrameInfo(bool isValid, bool isSyncFrame, DateTime frameTime, ushort sequenceNumber)
        {
            IsValid = isValid;
            IsSyncFrame = isSyncFrame;
            FrameTime = frameTime;
            SequenceNumber = sequenceNumber;
        }

        /// <summary>
        /// Whether the packet is a whole frame that can be decoded within its group of pictures.
        /// </summary>
        public bool IsValid { get; }

        /// <summary>
        /// Whether the frame can be decoded on its own and so starts a group of pictures.
        /// </summary>
        public bool IsSyncFrame { get; }

        public DateTime FrameTime { get; }

        public ushort SequenceNumber { get; }
    }
}
