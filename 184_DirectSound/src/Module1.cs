using System;
using DirectSoundNative;

/// <summary>
/// The native calls of the assembly: the C++ runtime's new and delete and the DirectSound capture
/// layer, all answered by its stand-in (stubs/DirectSoundNative).
/// </summary>
internal partial class Module1
{
	internal unsafe static void* @new(ulong count) => DirectSoundDevice.Allocate(count);

	internal unsafe static void delete(void* block) => DirectSoundDevice.Free(block);

	internal unsafe static int CreateCapture(NativeCapture* capture, Guid device) => DirectSoundDevice.CreateCapture(capture, device);

	/// <summary>Closes the capture device.</summary>
	internal unsafe static void df(NativeCapture* capture) => DirectSoundDevice.ReleaseCapture(capture);

	internal unsafe static int CreateCaptureBuffer(NativeCaptureBuffer* buffer, NativeCapture* capture, int bufferBytes, int averageBytesPerSecond, int bitsPerSample) => DirectSoundDevice.CreateCaptureBuffer(buffer, capture, bufferBytes, averageBytesPerSecond, bitsPerSample);

	/// <summary>Releases the capture buffer.</summary>
	internal unsafe static void cz(NativeCaptureBuffer* buffer) => DirectSoundDevice.ReleaseCaptureBuffer(buffer);

	/// <summary>Starts capturing; looping is 1 to capture round the buffer until stopped.</summary>
	internal unsafe static int cy(NativeCaptureBuffer* buffer, byte looping) => DirectSoundDevice.Start(buffer, looping != 0);

	/// <summary>Stops capturing.</summary>
	internal unsafe static int cx(NativeCaptureBuffer* buffer) => DirectSoundDevice.Stop(buffer);

	/// <summary>1 while capturing, else 0.</summary>
	internal unsafe static byte dc(NativeCaptureBuffer* buffer) => DirectSoundDevice.IsCapturing(buffer) ? (byte)1 : (byte)0;

	internal unsafe static int SetNotificationPositions(NativeCaptureBuffer* buffer, int[] offsets, IntPtr[] events) => DirectSoundDevice.SetNotificationPositions(buffer, offsets, events);

	internal unsafe static int GetCurrentPosition(NativeCaptureBuffer* buffer, out int capturePosition, out int readPosition) => DirectSoundDevice.GetCurrentPosition(buffer, out capturePosition, out readPosition);

	internal unsafe static int Read(NativeCaptureBuffer* buffer, int offset, int size, byte[] data) => DirectSoundDevice.Read(buffer, offset, size, data);
}
