using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmHardwareInformation;

namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// The native GPU query object is freed on dispose with no null check.
	/// </summary>
	public class NvidiaInformation : IDisposable
	{
		private unsafe CmNvidiaInformation* m_pNvidiaInformation;

		private unsafe void DisposeNative()
		{
			Module1.delete(m_pNvidiaInformation, 1ul);
			m_pNvidiaInformation = null;
		}

		public unsafe CmNvidiaInformation* GetNative()
		{
			if (m_pNvidiaInformation == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.NvidiaInformation");
			}
			return m_pNvidiaInformation;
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
