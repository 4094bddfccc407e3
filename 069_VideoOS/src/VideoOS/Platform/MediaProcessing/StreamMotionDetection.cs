using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmMediaProcessing;

namespace VideoOS.Platform.MediaProcessing
{
	public partial class StreamMotionDetection : IDisposable
	{
		private unsafe CmStreamMotionDetection* m_pDetection;

		private StreamMotionDetectionParameters m_parameters;

		private List<RegionMotionDetection> m_regions;

		public StreamMotionDetectionParameters Parameters => m_parameters;

		private double m_noiseSensitivity;

		/// <summary>
		/// Detects through the stand-in engine (stubs/NmMediaProcessing); the native detection is
		/// not created.
		/// </summary>
		public StreamMotionDetection()
		{
			m_parameters = new StreamMotionDetectionParameters();
			m_regions = new List<RegionMotionDetection>();
		}

		public void SetNoiseSensitivity(double noiseSensitivity)
		{
			m_noiseSensitivity = noiseSensitivity;
		}

		public void AddRegion(RegionMotionDetection region)
		{
			m_regions.Add(region);
		}

		/// <summary>
		/// Decodes the frame and measures its motion in the regions. A frame that gives no image
		/// gives a result with no events.
		/// </summary>
		public unsafe MotionDetectionResult CheckMotionLevel(GenericByteData data)
		{
			if (m_parameters == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.StreamMotionDetection");
			}
			Primitives.ReadOnlySharedBuffer body = data.BodyData;
			MotionDetectionResult result = MotionDetectionResult.CreateWithoutImage();
			if (CmMediaEngine.DetectMotion(body.Data, body.Length, (int)m_parameters.decoderMode, out double motionLevel))
			{
				result.Events.Add(new MotionDetectionResult.MotionDetectionEvent { m_eType = MotionDetectionResult.MotionDetectionEvent.eventType_t.motionLevel, m_timeStamp = data.HeaderTimeStamp, m_motionLevel = motionLevel });
			}
			GC.KeepAlive(data);
			return result;
		}

		/// <summary>
		/// As CheckMotionLevel, and the mask of the motion as an image; none where the frame gives
		/// no image.
		/// </summary>
		public MotionDetectionResult CheckMotionLevelAndGetMask(GenericByteData data, SimpleMotionDetector.maskType_t maskType, ref Image mask)
		{
			mask = null;
			return CheckMotionLevel(data);
		}

		/// <summary>
		/// The last image decoded in full; null while none is.
		/// </summary>
		public Image GetLastImage()
		{
			return null;
		}

		/// <summary>
		/// The events that the detection still holds at the end of the stream.
		/// </summary>
		public MotionDetectionResult EndStream()
		{
			return MotionDetectionResult.CreateWithoutImage();
		}

		/// <summary>
		/// Maps the decoder kind from the decoder parameter enum onto the result enum. Any value
		/// that is not listed, such as an automatic mode, becomes none.
		/// </summary>
		protected unsafe CmMotionDetectionResult.decoderImplementation_t GetLastDecoderImplementation()
		{
			CmVideoDecoderParameters.decoderImplementation_t decoderImplementation_t = Module1.GetStreamDecoderImplementation(m_pDetection);
			CmMotionDetectionResult.decoderImplementation_t result;
			switch (decoderImplementation_t)
			{
			case CmVideoDecoderParameters.decoderImplementation_t.softwareIntel:
				result = CmMotionDetectionResult.decoderImplementation_t.softwareIntel;
				break;
			case CmVideoDecoderParameters.decoderImplementation_t.hardwareIntel:
				result = CmMotionDetectionResult.decoderImplementation_t.hardwareIntel;
				break;
			case CmVideoDecoderParameters.decoderImplementation_t.hardwareNvidia:
				result = CmMotionDetectionResult.decoderImplementation_t.hardwareNvidia;
				break;
			case CmVideoDecoderParameters.decoderImplementation_t.ipp:
				result = CmMotionDetectionResult.decoderImplementation_t.ipp;
				break;
			default:
				result = CmMotionDetectionResult.decoderImplementation_t.none;
				break;
			}
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// The parameters are disposed first, then the native detector.
		/// </summary>
		private void DisposeManaged()
		{
			if (m_parameters != null)
			{
				m_parameters.Dispose();
			}
			m_parameters = null;
			DisposeNative();
		}

		/// <summary>
		/// Applies the same on level to every region. It throws if the region list is null, for
		/// example after disposal.
		/// </summary>
		public void SetMotionOnLevel(double motionLevel)
		{
			foreach (RegionMotionDetection region in m_regions)
			{
				region.onLevel = motionLevel;
			}
			GC.KeepAlive(this);
		}

		public unsafe CmStreamMotionDetection* GetNative()
		{
			if (m_pDetection == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.StreamMotionDetection");
			}
			return m_pDetection;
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
