// Stand-in for Managed DirectX DirectSound capture: the capture device, its buffer and the
// notifications of buffer positions. There is no sound capture device here, so neither a Capture
// nor a CaptureBuffer can be created.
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

    /// <summary>
    /// Never made here: a buffer needs a Capture, which cannot be created, so each member only
    /// refuses as the device does. Its members are those that 232's AudioRecorder names.
    /// </summary>
    public class CaptureBuffer : IDisposable
    {
        public CaptureBuffer(CaptureBufferDescription description, Capture capture) => throw NoDevice();

        public bool Capturing => throw NoDevice();

        public void Start(bool looping) => throw NoDevice();

        public void Stop() => throw NoDevice();

        public void GetCurrentPosition(out int capturePosition, out int readPosition) => throw NoDevice();

        public Array Read(int bufferStartingLocation, Type returnedDataType, int flag, int[] ranks) => throw NoDevice();

        public void Dispose()
        {
        }

        private static InvalidOperationException NoDevice() => new InvalidOperationException("No sound capture device was found.");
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
