/*
 * Wraps a native Intel hardware information object. HasHACapability asks the native side whether
 * Intel acceleration is available, and GetNative hands out the pointer or throws once it is null.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmHardwareInformation;

namespace VideoOS.Platform.MediaProcessing
{
	public partial class IntelInformation : IDisposable
	{
		private unsafe CmIntelInformation* m_pIntelInformation;

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool HasHACapability()
		{
			// The pointer is passed as it is, with no null check; KeepAlive keeps this wrapper
			// reachable until the native call returns.
			bool result = Module1.IsIntelAvailable(m_pIntelInformation);
			GC.KeepAlive(this);
			return result;
		}

		public unsafe CmIntelInformation* GetNative()
		{
			if (m_pIntelInformation == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.IntelInformation");
			}
			return m_pIntelInformation;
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
