// Stand-in for the native DirectSound capture layer of VideoOS.DirectXMW.DirectSound (C++ over
// dsound), a sound device that cannot be had here. It gives one capture device whose buffers record
// silence: once started, the capture cursor moves through the ring buffer at the format's byte rate,
// the notification events are set as the cursor passes their offsets, and every read returns silent
// samples.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

/// <summary>The native capture device object.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct NativeCapture
{
    private Guid _device;
}

/// <summary>The native capture buffer object; it holds its state as a handle.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct NativeCaptureBuffer
{
    internal IntPtr State;
}

namespace DirectSoundNative
{
    public static unsafe class DirectSoundDevice
    {
        public const int S_OK = 0;

        public const int E_FAIL = unchecked((int)0x80004005);

        /// <summary>DirectSound's code for an argument out of range.</summary>
        public const int DSERR_INVALIDPARAM = unchecked((int)0x80070057);

        /// <summary>The C++ runtime's operator new.</summary>
        public static void* Allocate(ulong count)
        {
            return Marshal.AllocHGlobal(new IntPtr((long)count)).ToPointer();
        }

        /// <summary>The C++ runtime's operator delete; a null pointer is ignored.</summary>
        public static void Free(void* block)
        {
            if (block != null)
            {
                Marshal.FreeHGlobal(new IntPtr(block));
            }
        }

        /// <summary>Opens the capture device given (Guid.Empty: the default one) in capture.</summary>
        public static int CreateCapture(NativeCapture* capture, Guid device)
        {
            *(Guid*)capture = device;
            return S_OK;
        }

        public static void ReleaseCapture(NativeCapture* capture)
        {
        }

        public static int CreateCaptureBuffer(NativeCaptureBuffer* buffer, NativeCapture* capture, int bufferBytes, int averageBytesPerSecond, int bitsPerSample)
        {
            if (bufferBytes <= 0 || averageBytesPerSecond <= 0)
            {
                buffer->State = IntPtr.Zero;
                return DSERR_INVALIDPARAM;
            }
            buffer->State = GCHandle.ToIntPtr(GCHandle.Alloc(new SilentBuffer(bufferBytes, averageBytesPerSecond, bitsPerSample)));
            return S_OK;
        }

        public static void ReleaseCaptureBuffer(NativeCaptureBuffer* buffer)
        {
            if (buffer->State != IntPtr.Zero)
            {
                GCHandle handle = GCHandle.FromIntPtr(buffer->State);
                ((SilentBuffer)handle.Target).Stop();
                handle.Free();
                buffer->State = IntPtr.Zero;
            }
        }

        public static int Start(NativeCaptureBuffer* buffer, bool looping)
        {
            Of(buffer).Start(looping);
            return S_OK;
        }

        public static int Stop(NativeCaptureBuffer* buffer)
        {
            Of(buffer).Stop();
            return S_OK;
        }

        public static bool IsCapturing(NativeCaptureBuffer* buffer)
        {
            return Of(buffer).Capturing;
        }

        /// <summary>Each events[i] is set when the capture cursor passes offsets[i].</summary>
        public static int SetNotificationPositions(NativeCaptureBuffer* buffer, int[] offsets, IntPtr[] events)
        {
            return Of(buffer).SetNotificationPositions(offsets, events) ? S_OK : DSERR_INVALIDPARAM;
        }

        public static int GetCurrentPosition(NativeCaptureBuffer* buffer, out int capturePosition, out int readPosition)
        {
            capturePosition = readPosition = Of(buffer).Position;
            return S_OK;
        }

        /// <summary>Copies size bytes from offset of the ring buffer into data: silence.</summary>
        public static int Read(NativeCaptureBuffer* buffer, int offset, int size, byte[] data)
        {
            return Of(buffer).Read(offset, size, data) ? S_OK : DSERR_INVALIDPARAM;
        }

        private static SilentBuffer Of(NativeCaptureBuffer* buffer)
        {
            return (SilentBuffer)GCHandle.FromIntPtr(buffer->State).Target;
        }

        /// <summary>A ring buffer that fills with silence at the format's rate while capturing.</summary>
        private sealed class SilentBuffer
        {
            private readonly int _size;
            private readonly int _bytesPerSecond;
            private readonly byte _silence;
            private readonly Stopwatch _clock = new Stopwatch();
            private readonly object _lock = new object();
            private int[] _offsets = new int[0];
            private EventWaitHandle[] _events = new EventWaitHandle[0];
            private Timer _timer;
            private bool _looping;
            private long _notified;

            public SilentBuffer(int size, int bytesPerSecond, int bitsPerSample)
            {
                _size = size;
                _bytesPerSecond = bytesPerSecond;
                // Unsigned 8-bit samples are silent at their midpoint, signed wider ones at zero.
                _silence = bitsPerSample == 8 ? (byte)0x80 : (byte)0;
            }

            public bool Capturing
            {
                get { lock (_lock) { return _timer != null; } }
            }

            public int Position
            {
                get { lock (_lock) { return (int)(Captured() % _size); } }
            }

            public void Start(bool looping)
            {
                lock (_lock)
                {
                    _looping = looping;
                    if (_timer == null)
                    {
                        _clock.Start();
                        _timer = new Timer(Tick, null, 10, 10);
                    }
                }
            }

            public void Stop()
            {
                lock (_lock)
                {
                    _clock.Stop();
                    if (_timer != null)
                    {
                        _timer.Dispose();
                        _timer = null;
                    }
                }
            }

            public bool SetNotificationPositions(int[] offsets, IntPtr[] events)
            {
                lock (_lock)
                {
                    if (_timer != null || Array.Exists(offsets, o => o < 0 || o >= _size))
                    {
                        return false;
                    }
                    _offsets = offsets;
                    _events = Array.ConvertAll(events, e => new EventWaitHandle(false, EventResetMode.AutoReset) { SafeWaitHandle = new SafeWaitHandle(e, false) });
                    return true;
                }
            }

            public bool Read(int offset, int size, byte[] data)
            {
                if (offset < 0 || size < 0 || offset >= _size || size > _size || data.Length < size)
                {
                    return false;
                }
                for (int i = 0; i < size; i++)
                {
                    data[i] = _silence;
                }
                return true;
            }

            /// <summary>Bytes captured since the first start; a buffer that does not loop stops at its end.</summary>
            private long Captured()
            {
                long captured = _clock.ElapsedTicks * _bytesPerSecond / Stopwatch.Frequency;
                return _looping ? captured : Math.Min(captured, _size - 1);
            }

            /// <summary>Sets the event of each notification offset that the cursor has passed.</summary>
            private void Tick(object unused)
            {
                lock (_lock)
                {
                    if (_timer == null)
                    {
                        return;
                    }
                    long captured = Captured();
                    for (int i = 0; i < _offsets.Length; i++)
                    {
                        // The first moment from the last tick on that the cursor stands at the offset.
                        long at = _notified - _notified % _size + _offsets[i];
                        if (at < _notified)
                        {
                            at += _size;
                        }
                        if (at < captured)
                        {
                            _events[i].Set();
                        }
                    }
                    _notified = captured;
                    if (!_looping && captured >= _size - 1)
                    {
                        Stop();
                    }
                }
            }
        }
    }
}
