/*
 * Owns a pointer to a native capture object, which other code in the assembly reads through
 * NativeCaptureDevice, and releases it through Module1 when disposed. Dispose(true) releases it
 * once and sets the disposed flag, while Dispose(false) releases it and nulls the pointer without
 * setting the flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace VideoOS.DirectXMW.DirectSound
{
	public partial class CaptureMW : IDisposable
	{
		private unsafe NativeCapture* m_NativeCapture;

		private bool m_disposed;

		/// <summary>
		/// Returns the raw pointer, which is null after disposal, so callers must not keep it past
		/// Dispose.
		/// </summary>
		internal unsafe NativeCapture * NativeCaptureDevice
		{
			get
			{
				return m_NativeCapture;
			}
		}

		public CaptureMW()
		{
			m_disposed = false;
		}

		private unsafe void  DisposeCapture()
		{
			// Because of the flag, repeated Dispose calls never delete the pointer twice.
			if (!m_disposed)
			{
				NativeCapture* capture = m_NativeCapture;
				if (capture != (NativeCapture*)null)
				{
					Module1.df(capture);
					Module1.delete((void*)capture);
				}

				m_NativeCapture = null;
				m_disposed = true;
			}
		}

		private unsafe void FreeNativeCapture()
		{
			NativeCapture* capture = m_NativeCapture;
			if (capture != (NativeCapture*)null)
			{
				Module1.df(capture);
				Module1.delete((void*)capture);
			}

			m_NativeCapture = null;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeCapture();
			}
			else
			{
				FreeNativeCapture();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
