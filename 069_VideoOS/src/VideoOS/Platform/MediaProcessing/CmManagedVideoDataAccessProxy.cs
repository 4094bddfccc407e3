/*
 * Holds the managed side of a video data access proxy: the IVideoDataAccess, the delegates for its
 * three queries, the unmanaged proxy pointer and an exception kept for rethrow.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.MediaProcessing
{
	internal class CmManagedVideoDataAccessProxy
	{
		protected IVideoDataAccess m_pAccess;

		protected GetVideoDataDelegate m_GetVideoData;

		protected HasVideoDataDelegate m_HasVideoData;

		protected GetVideoDataTimeDelegate m_GetVideoDataTime;

		protected unsafe NativeProxies.CmUnmanagedVideoDataAccessProxy* m_pUnmanagedProxy;

		protected Exception m_pException;

		/// <summary>
		/// Keeps the last generic byte data object referenced, so the GC does not collect it while
		/// its data may still be read.
		/// </summary>
		protected GenericByteData m_pByteDataKeepAlive;

		public void ThrowPendingExceptionIfAny()
		{
			Exception pException = m_pException;
			if (pException != null)
			{
				Exception ex = pException;
				// Cleared before the throw, so one stored exception surfaces once.
				m_pException = null;
				throw ex;
			}
		}

		/// <summary>
		/// The int flags stand for the time match criterion and the sync-point-only choice; results
		/// come back through the IntPtr out arguments.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected delegate bool GetVideoDataDelegate(IntPtr ipTimeStamp, int timeMatch, int bSyncPointOnly, IntPtr ippGenericByteData);

		[return: MarshalAs(UnmanagedType.U1)]
		protected delegate bool GetVideoDataTimeDelegate(IntPtr ipTimeStamp, int timeMatch, int bSyncPointOnly, IntPtr ipTimeStampOut);

		[return: MarshalAs(UnmanagedType.U1)]
		protected delegate bool HasVideoDataDelegate(IntPtr ipTimeStamp, int timeMatch, int bSyncPointOnly);
	}
}
