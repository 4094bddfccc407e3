// Stand-in for Managed DirectX DirectSound capture: the capture device, its buffer and the
// notifications of buffer positions. There is no sound capture device here, so a Capture cannot be
// created; the buffer types only hold what they are given.
using System;

namespace Microsoft.DirectX.DirectSound
{
    public enum WaveFormatTag : short
    {
        Pcm = 1
    }

    public struct WaveFormat
    {
        public WaveFormatTag FormatTag { get; set; }
        public int SamplesPerSecond { get; set; }
        public short BitsPerSample { get; set; }
        public short Channels { get; set; }
        public short BlockAlign { get; set; }
        public int AverageBytesPerSecond { get; set; }
    }

    public struct BufferPositionNotify
    {
        public int Offset;
        public IntPtr EventNotifyHandle;
    }

    public class CaptureBufferDescription
    {
        public int BufferBytes { get; set; }
        public WaveFormat Format { get; set; }
    }

    public class Capture : IDisposable
    {
        /// <summary>
        /// Opens the capture device of that id (Guid.Empty: the default one); none exists here.
        /// </summary>
        public Capture(Guid driverGuid)
        {
            throw new InvalidOperationException("No sound capture device was found.");
        }

        public void Dispose()
        {
        }
    }

    public class CaptureBuffer : IDisposable
    {
        private readonly byte[] _data;

        public CaptureBuffer(CaptureBufferDescription description, Capture capture)
        {
            if (capture == null)
                throw new ArgumentNullException(nameof(capture));
            _data = new byte[description.BufferBytes];
        }

        public bool Capturing { get; private set; }

        public void Start(bool looping)
        {
            Capturing = true;
        }

        public void Stop()
        {
            Capturing = false;
        }

        public void GetCurrentPosition(out int capturePosition, out int readPosition)
        {
            capturePosition = 0;
            readPosition = 0;
        }

        /// <summary>
        /// Copies the bytes of the buffer from the offset, as many as the first rank gives.
        /// </summary>
        public Array Read(int bufferStartingLocation, Type returnedDataType, int flag, int[] ranks)
        {
            var result = new byte[ranks[0]];
            for (int i = 0; i < result.Length; i++)
                result[i] = _data[(bufferStartingLocation + i) % _data.Length];
            return result;
        }

        public void Dispose()
        {
            Capturing = false;
        }
    }

    public class Notify : IDisposable
    {
        private BufferPositionNotify[] _positions = new BufferPositionNotify[0];

        public Notify(CaptureBuffer buffer)
        {
        }

        public void SetNotificationPositions(BufferPositionNotify[] positions, int count)
        {
            _positions = new BufferPositionNotify[count];
            Array.Copy(positions, _positions, count);
        }

        public void Dispose()
        {
        }
    }
}
