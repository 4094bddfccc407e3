using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmMediaProcessing;

namespace VideoOS.Platform.MediaProcessing
{
	public partial class RandomAccessVideoDecoder : IDisposable
	{
		private unsafe CmRandomAccessVideoDecoder* m_pDecoder;

		private VideoDecoderParameters m_pParameters;

		private IVideoDataAccess m_pAccess;

		private unsafe NativeProxies.CmUnmanagedVideoDataAccessProxy* m_pUnmanagedProxy;

		private CmManagedVideoDataAccessProxy m_pManagedProxy;

		public VideoDecoderParameters Parameters => m_pParameters;

		public IVideoDataAccess VideoDataAccess => m_pAccess;

		/// <summary>
		/// The parameters and the managed proxy go first, then the native decoder.
		/// </summary>
		private void DisposeManaged()
		{
			if (m_pParameters != null)
			{
				m_pParameters.Dispose();
			}
			m_pParameters = null;
			(m_pManagedProxy as IDisposable)?.Dispose();
			m_pManagedProxy = null;
			DisposeNative();
		}

		public unsafe CmRandomAccessVideoDecoder* GetNative()
		{
			if (m_pDecoder == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.RandomAccessVideoDecoder");
			}
			return m_pDecoder;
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
