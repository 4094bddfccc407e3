/*
 * Owns a native image motion detection object and the managed list of regions that goes with it.
 * Both dispose paths end in DisposeNative, which drops the regions, then releases and deletes the
 * native object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmMediaProcessing;

namespace VideoOS.Platform.MediaProcessing
{
	public class ImageMotionDetection : IDisposable
	{
		private unsafe CmImageMotionDetection* m_pDetector;

		private List<RegionMotionDetection> m_regions;

		private void DisposeManaged()
		{
			DisposeNative();
		}

		private unsafe void DisposeNative()
		{
			m_regions = null;
			// The null check makes a second dispose do nothing: the pointer is cleared after the
			// first.
			if (m_pDetector != null)
			{
				Module1.ReleaseImageMotionDetection(m_pDetector);
				Module1.delete(m_pDetector, 24ul);
			}
			m_pDetector = null;
		}

		public unsafe CmImageMotionDetection* GetNative()
		{
			// Once disposed, a null pointer makes GetNative throw ObjectDisposedException.
			if (m_pDetector == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.ImageMotionDetection");
			}
			return m_pDetector;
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
