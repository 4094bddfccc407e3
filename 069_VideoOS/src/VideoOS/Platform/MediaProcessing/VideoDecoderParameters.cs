/*
 * Holds video decoder settings. LowDelay and Implementation live in managed fields, and
 * DecodingScope reads and writes the first int of a native parameter block. Each setter stores its
 * value and then calls the change listener if one is set. SequentialVideoDecoder passes
 * Implementation to the engine as an int, together with LowDelay.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmMediaProcessing;

namespace VideoOS.Platform.MediaProcessing
{
	public class VideoDecoderParameters : IDisposable
	{
		public enum decodingScope_t
		{
			allFrames,
			referenceFramesOnly,
			keyFramesOnly
		}

		public enum resultResolution_t
		{
			res_1_1 = 1,
			res_1_2 = 2,
			res_1_4 = 4,
			res_1_8 = 8
		}

		public enum conformanceCheck_t
		{
			relaxed,
			strictHeaders
		}

		/// <summary>
		/// The values run 0 to 6 in order, with ipp set explicitly to 7; the int cast passed to the
		/// engine relies on these numbers.
		/// </summary>
		public enum decoderImplementation_t
		{
			none,
			autoNvidia,
			onlyIntel,
			onlyNvidia,
			hardwareIntel,
			softwareIntel,
			hardwareNvidia,
			ipp = 7
		}

		private unsafe CmVideoDecoderParameters* m_pParameters;

		private DecodingParametersChanged m_listener;

		private bool m_lowDelay;

		private decoderImplementation_t m_implementation;

		/// <summary>
		/// The settings of a decoder that the stand-in engine takes; no native parameter block is
		/// made.
		/// </summary>
		public VideoDecoderParameters()
		{
			m_implementation = decoderImplementation_t.none;
		}

		/// <summary>
		/// Images are handed out as soon as they are decoded, not held back for reordering.
		/// </summary>
		public bool LowDelay
		{
			get
			{
				return m_lowDelay;
			}
			set
			{
				m_lowDelay = value;
				// The value is stored before the notice, so a listener that reads the property
				// sees the new setting.
				m_listener?.Invoke();
			}
		}

		public decoderImplementation_t Implementation
		{
			get
			{
				return m_implementation;
			}
			set
			{
				m_implementation = value;
				m_listener?.Invoke();
			}
		}

		public unsafe decodingScope_t DecodingScope
		{
			get
			{
				// Goes through GetNative, so reading or writing the scope throws
				// ObjectDisposedException while no native block is held.
				int result = *(int*)GetNative();
				GC.KeepAlive(this);
				return (decodingScope_t)result;
			}
			set
			{
				*(int*)GetNative() = (int)value;
				GC.KeepAlive(this);
				m_listener?.Invoke();
				GC.KeepAlive(this);
			}
		}

		private unsafe void DisposeNative()
		{
			// The pointer is cleared after the delete, so GetNative throws from then on.
			Module1.delete(m_pParameters, 52ul);
			m_pParameters = null;
		}

		public unsafe CmVideoDecoderParameters* GetNative()
		{
			if (m_pParameters == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.VideoDecoderParameters");
			}
			return m_pParameters;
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
