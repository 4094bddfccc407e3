using System;
using NmMediaProcessing;

namespace VideoOS.Platform.MediaProcessing
{
	// The members of the wrappers that reach or free their native objects and are missing from
	// the files that hold the rest of each class. Each frees the way the wrappers beside it do:
	// the engine's release, then the sized delete of the object, then the pointer is cleared, so
	// a second call does nothing.

	public partial class GenericByteData
	{
		public unsafe NmGenericByteData.CmGenericByteData* GetNative()
		{
			NmGenericByteData.CmGenericByteData* tmp = m_pByteData;
			if (tmp == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.GenericByteData");
			}
			return tmp;
		}

		public unsafe NmGenericByteData.CmRawVideoByteDataAccess* GetAccess()
		{
			NmGenericByteData.CmRawVideoByteDataAccess* tmp = m_pAccess;
			if (tmp == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.GenericByteData");
			}
			return tmp;
		}

		private unsafe void ReleaseNative()
		{
			if (m_pAccess != null)
			{
				Module1.ReleaseRawVideoByteDataAccess(m_pAccess, 1u);
			}
			m_pAccess = null;
			if (m_pByteData != null)
			{
				Module1.ReleaseByteData(m_pByteData);
				Module1.delete(m_pByteData, (ulong)sizeof(NmGenericByteData.CmGenericByteData));
			}
			m_pByteData = null;
		}
	}

	public partial class Image
	{
		private void Release()
		{
			ReleaseNative();
		}

		private unsafe void ReleaseNative()
		{
			if (m_pImage != null)
			{
				Module1.ReleaseImage(m_pImage);
				Module1.delete(m_pImage, (ulong)sizeof(CmImage));
			}
			m_pImage = null;
		}

		/// <summary>
		/// A copy of the picture with its own native image.
		/// </summary>
		public unsafe object Clone()
		{
			CmImage* copy = Module1.ConstructImage((CmImage*)Module1.AllocateMemory((ulong)sizeof(CmImage)), GetNative());
			GC.KeepAlive(this);
			return new Image(copy);
		}

		/// <summary>
		/// Not supported: resizing needs the native engine's resize transformation.
		/// </summary>
		public Image GetResized(int width, int height)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported: a bitmap over the native pixels needs the native engine's image memory.
		/// </summary>
		public System.Drawing.Bitmap CreateBitmapAsReference()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported: the picture's time is held in the native engine's image.
		/// </summary>
		public DateTime TimeStamp
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Not supported: bringing the pixels into plain RGB order needs the native engine's
		/// colour conversion.
		/// </summary>
		public void Normalize()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported: drawing one image over another needs the native engine's image memory.
		/// </summary>
		public void Overlay(Image overlay)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported: masking and blurring the pixels needs the native engine's filters.
		/// </summary>
		public void ApplyPrivacyMask(IPrivacyMaskSource privacyMask)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported: resizing needs the native engine's resize transformation.
		/// </summary>
		public Image GetResized(int maxWidth, int maxHeight, bool keepAspectRatio, bool allowUpsizing)
		{
			throw new NotSupportedException();
		}
	}

	public partial class MotionHistogramGrid
	{
		private unsafe void ReleaseNative()
		{
			if (m_pDetector != null)
			{
				Module1.ReleaseMotionHistogramGrid(m_pDetector);
				Module1.delete(m_pDetector, (ulong)sizeof(CmMotionHistogramGrid));
			}
			m_pDetector = null;
		}
	}

	public partial class MotionLevelGrid
	{
		private unsafe void ReleaseNative()
		{
			if (m_pDetector != null)
			{
				Module1.ReleaseMotionLevelGrid(m_pDetector);
				Module1.delete(m_pDetector, (ulong)sizeof(CmMotionLevelGrid));
			}
			m_pDetector = null;
		}
	}

	public partial class MhgMotionLevelQuery
	{
		private unsafe void ReleaseNative()
		{
			if (m_pQuery != null)
			{
				Module1.delete(m_pQuery, (ulong)sizeof(CmMhgMotionLevelQuery));
			}
			m_pQuery = null;
		}
	}

	public partial class MhgHasMotionQuery
	{
		private unsafe void ReleaseNative()
		{
			if (m_pQuery != null)
			{
				Module1.delete(m_pQuery, (ulong)sizeof(CmMhgHasMotionQuery));
			}
			m_pQuery = null;
		}
	}

	public partial class MlgMotionLevelQuery
	{
		private unsafe void ReleaseNative()
		{
			if (m_pQuery != null)
			{
				Module1.delete(m_pQuery, (ulong)sizeof(CmMlgMotionLevelQuery));
			}
			m_pQuery = null;
		}
	}

	public partial class MlgHasMotionQuery
	{
		private unsafe void ReleaseNative()
		{
			if (m_pQuery != null)
			{
				Module1.delete(m_pQuery, (ulong)sizeof(CmMlgHasMotionQuery));
			}
			m_pQuery = null;
		}
	}

	public partial class MlgMotionAreasQuery
	{
		private unsafe void ReleaseNative()
		{
			if (m_pQuery != null)
			{
				Module1.delete(m_pQuery, (ulong)sizeof(CmMlgMotionBoundingBoxes));
			}
			m_pQuery = null;
		}
	}

	public partial class Position
	{
		/// <summary>
		/// Takes over a native position, which Dispose frees.
		/// </summary>
		public unsafe Position(CmSimpleImageRegion.CmPosition* pPosition)
		{
			m_pPosition = pPosition;
			if (m_pPosition == null)
			{
				throw new ArgumentNullException();
			}
		}
	}

	public partial class SimpleMotionDetector
	{
		private readonly SimpleMotionRegion m_region;

		private readonly double m_noiseSensitivity;

		/// <summary>
		/// A detector of one region for the stand-in engine; the native detector is not created.
		/// </summary>
		public SimpleMotionDetector(SimpleMotionRegion region, double noiseSensitivity)
		{
			m_region = region;
			m_noiseSensitivity = noiseSensitivity;
		}
		private unsafe void ReleaseNative()
		{
			if (m_pDetector != null)
			{
				Module1.delete(m_pDetector, (ulong)sizeof(CmSimpleRegionDetector));
			}
			m_pDetector = null;
		}
	}

	public partial class RegionMotionDetection
	{
		private double m_onLevel;

		private readonly System.Collections.Generic.List<SimpleMotionDetector> m_simpleRegions = new System.Collections.Generic.List<SimpleMotionDetector>();

		/// <summary>
		/// A region for the stand-in engine; the native detector and checker are not created.
		/// </summary>
		public RegionMotionDetection()
		{
		}

		/// <summary>
		/// How long motion is still reported on after it stops.
		/// </summary>
		public TimeSpan offDelay { get; set; }

		public void AddSimpleRegion(SimpleMotionDetector detector)
		{
			m_simpleRegions.Add(detector);
		}

		/// <summary>
		/// The motion level from which the region counts as in motion; the checker's threshold.
		/// </summary>
		public unsafe double onLevel
		{
			get
			{
				return m_onLevel;
			}
			set
			{
				// A region of the stand-in engine has no native checker.
				if (m_pChecker != null)
				{
					Module1.SetMotionCheckThreshold((CmBaseMotionCheck*)m_pChecker, value);
				}
				m_onLevel = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The checker is always this wrapper's; the detector only when it is owned.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			if (m_pChecker != null)
			{
				Module1.delete(m_pChecker, (ulong)sizeof(CmMotionChecker));
			}
			m_pChecker = null;
			if (m_bOwned && m_pDetector != null)
			{
				Module1.delete(m_pDetector, (ulong)sizeof(CmRegionMotionDetection));
			}
			m_pDetector = null;
		}
	}

	public partial class Encoder
	{
		private unsafe void DisposeNative()
		{
			if (m_pEncoder != null)
			{
				Module1.delete(m_pEncoder, (ulong)sizeof(CmSimpleJPEGEncoderWrapper));
			}
			m_pEncoder = null;
		}
	}

	public partial class IntelInformation
	{
		private unsafe void DisposeNative()
		{
			if (m_pIntelInformation != null)
			{
				Module1.ReleaseIntelInformation(m_pIntelInformation);
				Module1.delete(m_pIntelInformation, (ulong)sizeof(NmHardwareInformation.CmIntelInformation));
			}
			m_pIntelInformation = null;
		}
	}

	public partial class RandomAccessVideoDecoder
	{
		private unsafe void DisposeNative()
		{
			if (m_pDecoder != null)
			{
				Module1.delete(m_pDecoder, (ulong)sizeof(CmRandomAccessVideoDecoder));
			}
			m_pDecoder = null;
			if (m_pUnmanagedProxy != null)
			{
				Module1.ReleaseVideoAccessProxy(m_pUnmanagedProxy);
				Module1.delete(m_pUnmanagedProxy, (ulong)sizeof(NativeProxies.CmUnmanagedVideoDataAccessProxy));
			}
			m_pUnmanagedProxy = null;
			m_pAccess = null;
		}
	}

	public partial class StreamMotionDetection
	{
		private unsafe void DisposeNative()
		{
			if (m_pDetection != null)
			{
				Module1.ReleaseStreamMotion(m_pDetection);
				Module1.delete(m_pDetection, (ulong)sizeof(CmStreamMotionDetection));
			}
			m_pDetection = null;
			m_regions = null;
		}
	}
}
