// Stand-in for the native DirectSound capture layer of VideoOS.DirectXMW.DirectSound (C++ over
// dsound), a sound device that cannot be had here. It behaves as DirectSound does on a machine with
// no sound capture device: opening a capture device fails, so no capture buffer is ever made.
using System;
using System.Runtime.InteropServices;

/// <summary>The native capture device object.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct NativeCapture
{
    private Guid _device;
}

/// <summary>The native capture buffer object.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct NativeCaptureBuffer
{
    private IntPtr _state;
}

namespace DirectSoundNative
{
    public static unsafe class DirectSoundDevice
    {
        /// <summary>DirectSound's code for no sound driver (no device) to use.</summary>
        private const int DSERR_NODRIVER = unchecked((int)0x88780078);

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

        /// <summary>Opens the capture device given (Guid.Empty: the default one): there is none.</summary>
        public static int CreateCapture(NativeCapture* capture, Guid device)
        {
            return DSERR_NODRIVER;
        }

        public static void ReleaseCapture(NativeCapture* capture)
        {
        }

        // No capture device is ever opened, so the buffer calls below only meet a missing device.

        public static int CreateCaptureBuffer(NativeCaptureBuffer* buffer, NativeCapture* capture, int bufferBytes, int averageBytesPerSecond, int bitsPerSample)
        {
            return DSERR_NODRIVER;
        }

        public static void ReleaseCaptureBuffer(NativeCaptureBuffer* buffer)
        {
        }

        public static int Start(NativeCaptureBuffer* buffer, bool looping)
        {
            return DSERR_NODRIVER;
        }

        public static int Stop(NativeCaptureBuffer* buffer)
        {
            return DSERR_NODRIVER;
        }

        public static bool IsCapturing(NativeCaptureBuffer* buffer)
        {
            return false;
        }

        public static int SetNotificationPositions(NativeCaptureBuffer* buffer, int[] offsets, IntPtr[] events)
        {
            return DSERR_NODRIVER;
        }

        public static int GetCurrentPosition(NativeCaptureBuffer* buffer, out int capturePosition, out int readPosition)
        {
            capturePosition = readPosition = 0;
            return DSERR_NODRIVER;
        }

        public static int Read(NativeCaptureBuffer* buffer, int offset, int size, byte[] data)
        {
            return DSERR_NODRIVER;
        }
    }
}
