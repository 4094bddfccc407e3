using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// Follows a raw video stream of generic byte data packets, one frame a packet: each packet's
    /// header tells whether it is a whole frame, a sync frame, and its time and sequence number.
    /// A group of pictures that reaches one of its limits has ended: the frames after it are not
    /// valid until the next sync frame starts a new group.
    /// </summary>
    public class GenericStreamCollectorWrapper : IDisposable
    {
        /// <summary>A packet that is no video frame of the generic byte data format.</summary>
        public const int InvalidFrameError = -3030;

        /// <summary>The first sync frame of the stream carries no sync time.</summary>
        public const int FirstStartFrameTimeNotSetError = -3032;

        private int _gopByteCountLimit;
        private int _gopFrameCountLimit;
        private int _gopTimeSpanLimit;
        private bool _streamStarted;
        private bool _gopEnded = true;
        private long _gopByteCount;
        private int _gopFrameCount;
        private DateTime _gopStart;

        public int CurrentErrorCode { get; private set; }

        public RawFrameInfo CurrentFrameInfo { get; private set; }

        /// <summary>The most bytes a group of pictures holds; 0 for no limit.</summary>
        public void SetGOPByteCountLimit(int limit)
        {
            _gopByteCountLimit = limit;
        }

        /// <summary>The most frames a group of pictures holds; 0 for no limit.</summary>
        public void SetGOPFrameCountLimit(int limit)
        {
            _gopFrameCountLimit = limit;
        }

        /// <summary>The longest time, in milliseconds, that a group of pictures spans; 0 for no limit.</summary>
        public void SetGOPTimeSpanLimit(int limit)
        {
            _gopTimeSpanLimit = limit;
        }

        /// <summary>
        /// Adds the next packet of the stream; false, with <see cref="CurrentErrorCode"/> set, where
        /// it is refused.
        /// </summary>
        public bool AddStreamPacket(ReadOnlySharedBuffer packet)
        {
            GenericByteDataPacket header = GenericByteDataPacket.TryRead(packet);
            if (header == null)
            {
                CurrentErrorCode = InvalidFrameError;
                CurrentFrameInfo = new RawFrameInfo(false, false, DateTime.MinValue, 0);
                return false;
            }
            if (header.IsSyncFrame && !_streamStarted && !header.HasSyncTime)
            {
                CurrentErrorCode = FirstStartFrameTimeNotSetError;
                CurrentFrameInfo = new RawFrameInfo(false, false, DateTime.MinValue, 0);
                return false;
            }

            if (header.IsSyncFrame)
            {
                _streamStarted = true;
                _gopEnded = false;
                _gopByteCount = 0;
                _gopFrameCount = 0;
                _gopStart = header.FrameTime;
            }
            else if (!_gopEnded && LimitReached(header.FrameTime, (long)packet.Length))
            {
                _gopEnded = true;
            }
            _gopByteCount += (long)packet.Length;
            _gopFrameCount++;

            CurrentErrorCode = 0;
            CurrentFrameInfo = new RawFrameInfo(!_gopEnded, header.IsSyncFrame, header.FrameTime, header.SequenceNumber);
            return true;
        }

        private bool LimitReached(DateTime frameTime, long length)
        {
            return (_gopByteCountLimit > 0 && _gopByteCount + length > _gopByteCountLimit)
                || (_gopFrameCountLimit > 0 && _gopFrameCount + 1 > _gopFrameCountLimit)
                || (_gopTimeSpanLimit > 0 && (frameTime - _gopStart).TotalMilliseconds > _gopTimeSpanLimit);
        }

        public void Dispose()
        {
        }
    }
}
