/*
 * Holds the settings of a stream motion detection as auto-properties, plus an optional native
 * parameter block and a change listener. The constructor sets the defaults: automatic decoder
 * mode, all frames, and a resolution chosen from the input. minimumInterval reads from the native
 * block and throws InvalidOperationException without one, as GetNative does. Dispose releases and
 * deletes the block if it exists and drops the listener.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmMediaProcessing;

namespace VideoOS.Platform.MediaProcessing
{
	public class StreamMotionDetectionParameters : IDisposable
	{
		public enum detectionScope_t
		{
			allFrames,
			referenceFramesOnly,
			keyFramesOnly,
			lowDelay,
			autoSelectFromInterval
		}

		/// <summary>
		/// Each value is the divisor of the picture size, so res_1_4 on 1920x1080 gives 480x270; 9
		/// lies outside that scheme.
		/// </summary>
		public enum detectionResolution_t
		{
			res_1_1 = 1,
			res_1_2 = 2,
			res_1_3 = 3,
			res_1_4 = 4,
			res_1_8 = 8,
			autoSelectFromInput = 9
		}

		/// <summary>
		/// automatic and autoNvidia share the value 1, so they cannot be told apart once set, and
		/// decoderMode reads back as whichever name comes first for 1.
		/// </summary>
		public enum decoderMode_t
		{
			none = 0,
			ipp = 7,
			automatic = 1,
			autoNvidia = 1,
			onlyNvidia = 3,
			onlyIntel = 2
		}

		private unsafe CmStreamMotionDetectionParameters* m_pParameters;

		private DetectionParametersChanged m_listener;

		private TimeSpan m_minimumInterval;

		/// <summary>
		/// The settings of a detection that the stand-in engine takes; no native parameter block
		/// is made.
		/// </summary>
		public StreamMotionDetectionParameters()
		{
			decoderMode = decoderMode_t.automatic;
			detectionScope = detectionScope_t.allFrames;
			detectionResolution = detectionResolution_t.autoSelectFromInput;
		}

		public bool provideFullColorImage { get; set; }

		public bool automaticSensitivity { get; set; }

		public bool motionLevelGridAutomaticSensitivity { get; set; }

		public double motionLevelGridSensitivity { get; set; }

		/// <summary>
		/// Cells of the motion level grids; 0 makes no grids.
		/// </summary>
		public int motionLevelGridHeight { get; set; }

		public int motionLevelGridWidth { get; set; }

		public decoderMode_t decoderMode { get; set; }

		public bool forceLowDelayDecoding { get; set; }

		public detectionScope_t detectionScope { get; set; }

		public detectionResolution_t detectionResolution { get; set; }

		public unsafe TimeSpan minimumInterval
		{
			get
			{
				if (m_pParameters == null)
				{
					throw new InvalidOperationException();
				}
				// The native value is taken as milliseconds and cut to int, so 1500 gives a span
				// of 1.5 seconds.
				TimeSpan result = new TimeSpan(0, 0, 0, 0, (int)Module1.GetTimeSpanTicks((NmTimeStamp.CmTimeSpan*)m_pParameters));
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				// The setter stores only into the managed field; the getter reads the native block
				// and does not see that value.
				m_minimumInterval = value;
			}
		}

		private void DisposeManaged()
		{
			DisposeNative();
		}

		private unsafe void DisposeNative()
		{
			if (m_pParameters != null)
			{
				Module1.ReleaseTimeSpan((NmTimeStamp.CmTimeSpan*)m_pParameters);
				Module1.delete(m_pParameters, 80ul);
			}
			m_pParameters = null;
			// The listener is dropped together with the block, so no change notice follows a
			// dispose.
			m_listener = null;
		}

		public unsafe CmStreamMotionDetectionParameters* GetNative()
		{
			if (m_pParameters == null)
			{
				throw new InvalidOperationException();
			}
			return m_pParameters;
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
