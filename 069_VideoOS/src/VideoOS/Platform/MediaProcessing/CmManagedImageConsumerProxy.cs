/*
 * Forwards calls to a managed image consumer and keeps any exception it throws. The exception is
 * rethrown later, on the managed side, by ThrowPendingExceptionIfAny.
 */
using System;

namespace VideoOS.Platform.MediaProcessing
{
	internal class CmManagedImageConsumerProxy
	{
		protected IImageConsumer m_pConsumer;

		protected OnImageDelegate m_OnImage;

		protected OnErrorDelegate m_OnError;

		protected OnExceptionDelegate m_OnException;

		protected unsafe NativeProxies.CmUnmanagedImageConsumerProxy* m_pUnmanagedProxy;

		protected Exception m_pException;

		protected delegate void OnImageDelegate(IntPtr ipImage);

		protected delegate void OnExceptionDelegate(IntPtr ipException);

		protected delegate void OnErrorDelegate();

		/// <summary>
		/// The consumer and the unmanaged proxy must both be set, or this throws
		/// InvalidOperationException.
		/// </summary>
		public unsafe void OnError()
		{
			if (m_pConsumer != null && m_pUnmanagedProxy != null)
			{
				try
				{
					m_pConsumer.OnError();
				}
				catch (Exception ex)
				{
					// The exception is stored rather than let out of this call; a later one
					// replaces an earlier one that was not yet thrown.
					m_pException = ex;
				}
				return;
			}
			throw new InvalidOperationException();
		}

		public void ThrowPendingExceptionIfAny()
		{
			Exception pException = m_pException;
			if (pException != null)
			{
				Exception ex = pException;
				// The field is cleared before the throw, so each stored exception is thrown only
				// once.
				m_pException = null;
				throw ex;
			}
		}
	}
}
