using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmMediaProcessing;

namespace VideoOS.Platform.MediaProcessing
{
	public partial class Encoder : IDisposable
	{
		/// <summary>
		/// The native JPEG encoder. It is null once the object has been disposed.
		/// </summary>
		protected unsafe CmSimpleJPEGEncoderWrapper* m_pEncoder;

		private bool m_disposed;

		/// <summary>
		/// Encodes through the stand-in engine (stubs/NmMediaProcessing); the native encoder is
		/// not created.
		/// </summary>
		public Encoder()
		{
		}

		/// <summary>
		/// Encodes the image as a JPEG of the quality (1-100) into a new generic byte data; false,
		/// and no data, where the engine gives no JPEG.
		/// </summary>
		public unsafe bool EncodeImageToJpeg(Image image, int quality, bool interlaced, ref GenericByteData result)
		{
			if (m_disposed)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.Encoder");
			}
			if (!CmMediaEngine.EncodeJpeg(image.GetNative(), quality, out byte* jpeg, out ulong length))
			{
				GC.KeepAlive(image);
				return false;
			}
			GC.KeepAlive(image);
			using (Primitives.ReadOnlySharedBuffer buffer = new Primitives.ReadOnlySharedBuffer((IntPtr)jpeg, length))
			{
				result = new GenericByteData(buffer);
			}
			return true;
		}

		public unsafe CmSimpleJPEGEncoderWrapper* GetNative()
		{
			if (m_pEncoder == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.Encoder");
			}
			return m_pEncoder;
		}

		/// <summary>
		/// The native part is freed whether disposing is true or false.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			m_disposed = true;
			DisposeNative();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
