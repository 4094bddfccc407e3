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
