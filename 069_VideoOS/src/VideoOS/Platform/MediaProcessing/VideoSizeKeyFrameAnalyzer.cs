using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// Owns the native analyzer, which is freed as a 16 byte block.
	/// </summary>
	public class VideoSizeKeyFrameAnalyzer : IDisposable
	{
		protected unsafe NmMediaProcessing.NativeVideoSizeAnalyzer* m_pAnalyzer;

		private unsafe void DisposeNative()
		{
			if (m_pAnalyzer != null)
			{
				// The analyzer is released through its base type before its memory is freed.
				Module1.ReleaseKeyFrameAnalyzer((std.NativeAnalyzerBase*)m_pAnalyzer);
				Module1.delete(m_pAnalyzer, 16ul);
			}
			m_pAnalyzer = null;
		}

		public unsafe NmMediaProcessing.NativeVideoSizeAnalyzer* GetNative()
		{
			if (m_pAnalyzer == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.VideoSizeKeyFrameAnalyzer");
			}
			return m_pAnalyzer;
		}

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
