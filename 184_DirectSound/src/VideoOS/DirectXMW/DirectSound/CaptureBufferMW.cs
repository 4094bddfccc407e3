/*
 * Wraps a pointer to a native capture buffer in a disposable managed object. Capturing, Start and
 * Stop each check the disposed flag and then the pointer for null before passing the pointer to a
 * Module1 call. Disposing releases the pointer through Module1 and nulls it, after which Capturing
 * reports false and Start and Stop return the same fixed error code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace VideoOS.DirectXMW.DirectSound
{
	public partial class CaptureBufferMW : IDisposable
	{
		private unsafe NativeCaptureBuffer* m_NativeCaptureBuffer;

		private bool m_disposed;

		public unsafe bool Capturing
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				byte capturing;
				// Reports false when disposed or when the pointer is null; otherwise it is true
				// exactly when Module1.dc returns nonzero.
				if (!m_disposed)
				{
					NativeCaptureBuffer* buffer = m_NativeCaptureBuffer;
					if (buffer == (NativeCaptureBuffer*)null)
					{
						capturing = 0;
					}
					else if (Module1.dc(buffer) == 0)
					{
						capturing = 0;
					}
					else
					{
						capturing = 1;
					}
				}
				else
				{
					capturing = 0;
				}
				return capturing != 0;
			}
		}

		private unsafe void DisposeBuffer()
		{
			// The m_disposed guard makes this run at most once, so the pointer is never passed to
			// Module1.delete twice.
			if (!m_disposed)
			{
				NativeCaptureBuffer* buffer = m_NativeCaptureBuffer;
				if (buffer != (NativeCaptureBuffer*)null)
				{
					Module1.cz(buffer);
					Module1.delete((void*)buffer);
				}

				m_NativeCaptureBuffer = null;
				m_disposed = true;
			}
		}

		/// <summary>
		/// Does the same release as DisposeBuffer but leaves m_disposed unchanged; nulling the
		/// pointer still makes a second call do nothing.
		/// </summary>
		private unsafe void FreeNativeBuffer()
		{
			NativeCaptureBuffer* buffer = m_NativeCaptureBuffer;
			if (buffer != (NativeCaptureBuffer*)null)
			{
				Module1.cz(buffer);
				Module1.delete((void*)buffer);
			}

			m_NativeCaptureBuffer = null;
		}

		public unsafe int Start([MarshalAs(UnmanagedType.U1)] bool looping)
		{
			int result;
			if (m_disposed)
			{
				result = -2147467259;
			}
			else
			{
				NativeCaptureBuffer* buffer = m_NativeCaptureBuffer;
				if (buffer == (NativeCaptureBuffer*)null)
				{
					result = -2147467259;
				}
				else
				{
					// The bool is passed as byte 1 or 0, and the native result is returned
					// unchanged.
					int hr = Module1.cy(buffer, (!looping) ? ((byte)0) : ((byte)1));
					// Keeps this object reachable until the native call has returned.
					GC.KeepAlive(this);
					result = hr;
				}
			}
			return result;
		}

		public unsafe int Stop()
		{
			int result;
			if (m_disposed)
			{
				result = -2147467259;
			}
			else
			{
				NativeCaptureBuffer* buffer = m_NativeCaptureBuffer;
				if (buffer == (NativeCaptureBuffer*)null)
				{
					result = -2147467259;
				}
				else
				{
					int hr = Module1.cx(buffer);
					GC.KeepAlive(this);
					result = hr;
				}
			}
			return result;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only the disposing path marks the object disposed.
			if (disposing)
			{
				DisposeBuffer();
			}
			else
			{
				FreeNativeBuffer();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
