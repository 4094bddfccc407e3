using System;
using System.Runtime.InteropServices;

namespace VideoOS.DirectXMW.DirectSound
{
	public partial class CaptureBufferMW
	{
		/// <summary>
		/// A ring buffer of description.BufferBytes bytes that the initialized capture device fills
		/// with audio of description.Format.
		/// </summary>
		public unsafe CaptureBufferMW(CaptureBufferDescriptionMW description, CaptureMW capture)
		{
			NativeCapture* device = capture.NativeCaptureDevice;
			if (device == null)
			{
				throw new InvalidOperationException("The capture device is not initialized");
			}
			NativeCaptureBuffer* buffer = (NativeCaptureBuffer*)Module1.@new((ulong)sizeof(NativeCaptureBuffer));
			int hr = Module1.CreateCaptureBuffer(buffer, device, description.BufferBytes, description.Format.AverageBytesPerSecond, description.Format.BitsPerSample);
			GC.KeepAlive(capture);
			if (hr < 0)
			{
				Module1.delete(buffer);
				throw new COMException("The capture buffer could not be created", hr);
			}
			m_NativeCaptureBuffer = buffer;
			m_disposed = false;
		}

		/// <summary>
		/// Sets the event of each of the first count positions when capturing passes its offset.
		/// </summary>
		public unsafe void SetNotificationPositions(BufferPositionNotifyMW[] positions, int count)
		{
			int[] offsets = new int[count];
			IntPtr[] events = new IntPtr[count];
			for (int i = 0; i < count; i++)
			{
				offsets[i] = positions[i].Offset;
				events[i] = positions[i].EventNotifyHandle;
			}
			Check(Module1.SetNotificationPositions(GetNative(), offsets, events));
		}

		/// <summary>
		/// Where the device is writing, and up to where the data is complete and can be read.
		/// </summary>
		public unsafe void GetCurrentPosition(out int capturePosition, out int readPosition)
		{
			Check(Module1.GetCurrentPosition(GetNative(), out capturePosition, out readPosition));
		}

		/// <summary>
		/// The size bytes captured from offset on.
		/// </summary>
		public unsafe byte[] Read(int offset, int size)
		{
			byte[] data = new byte[size];
			Check(Module1.Read(GetNative(), offset, size, data));
			return data;
		}

		private unsafe NativeCaptureBuffer* GetNative()
		{
			if (m_disposed || m_NativeCaptureBuffer == null)
			{
				throw new ObjectDisposedException(GetType().ToString());
			}
			return m_NativeCaptureBuffer;
		}

		private void Check(int hr)
		{
			GC.KeepAlive(this);
			if (hr < 0)
			{
				throw new COMException("DirectSound capture failed", hr);
			}
		}
	}
}
