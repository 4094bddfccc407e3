using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.MediaProcessing
{
	public class ByteDataHeaderAnalyzer : IDisposable
	{
		private unsafe NmMediaProcessing.NativeByteDataStreamAnalyzer* m_StreamAnalyzer;

		private streamAnalyserErrorCode_t m_ErrorCode;

		/// <summary>
		/// This does the same as DisposeNative, and both clear the pointer, so a second call does
		/// nothing.
		/// </summary>
		private unsafe void DisposeManaged()
		{
			if (m_StreamAnalyzer != null)
			{
				Module1.ReleaseTimeSpanBlock(m_StreamAnalyzer, 1u);
			}
			m_StreamAnalyzer = null;
		}

		private unsafe void DisposeNative()
		{
			if (m_StreamAnalyzer != null)
			{
				Module1.ReleaseTimeSpanBlock(m_StreamAnalyzer, 1u);
			}
			m_StreamAnalyzer = null;
		}

		/// <summary>
		/// Returns the error code from the last analysis as an int.
		/// </summary>
		public int GetErrorCode()
		{
			return (int)m_ErrorCode;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				DisposeNative();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
