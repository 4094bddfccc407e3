using System;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Util
{
	/// <summary>
	/// Frame rate information that is calculated by FrameRateCounter class.
	/// </summary>
	internal class FrameRateInfo
	{
		/// <summary>
		/// Constructor.
		/// <param name="fps">Frames per second value.</param>
		/// <param name="minFrameDuration">Minimum duration between frames in the same time window as fps was calculated in milliseconds.</param>
		/// <param name="maxFrameDuration">Maximum duration between frames in the same time window as fps was calculated in milliseconds.</param>
		/// </summary>
		public FrameRateInfo(double fps, int minFrameDuration, int maxFrameDuration)
		{
			FPS = fps;
			MinFrameDuration = minFrameDuration;
			MaxFrameDuration = maxFrameDuration;
		}

		/// <summary>
		/// Gets the frames per second value.
		/// </summary>
		public double FPS
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the minimum measured time between two frames, in milliseconds.
		/// </summary>
		public int MinFrameDuration
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the maximum measured time between two frames, in milliseconds.
		/// </summary>
		public int MaxFrameDuration
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the fps as string.
		/// </summary>
		/// <returns>String that describes frame rate.</returns>
		public string ToSimpleString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0}", FPS.ToString("F2", CultureInfo.CurrentCulture));
		}

		/// <summary>
		/// Gets the fps and frame duration as string.
		/// </summary>
		/// <returns>String that describes frame rate.</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0} ({1} - {2})", FPS.ToString("F2", CultureInfo.CurrentCulture), MinFrameDuration, MaxFrameDuration);
		}
	}

	/// <summary>
	/// Calculates FPS and reports the result through an event.
	/// </summary>
	/// <remarks>
	/// Basic usage pattern:
	/// counter.Start();
	/// while () {... counter.FrameTick(); }
	/// counter.Stop();
	/// </remarks>
	internal class FrameRateCounter
	{
		/// <summary>
		/// Event args for frame rate information.
		/// </summary>
		public class FrameRateInfoReadyEventArgs : EventArgs
		{
			/// <summary>
			/// Frame Rate information.
			/// </summary>
			public FrameRateInfo FrameRateInfo { get; set; }
		}

		private readonly Stopwatch _stopwatch = new Stopwatch();
		private long _startTime;
		private int _frameCount;

		// Information about time between frames during fps calculation window
		private long _lastFrameTime;
		/// <summary>
		/// Starts at long.MaxValue so the first measured gap always becomes the minimum.
		/// </summary>
		private long _minFrameDuration;
		private long _maxFrameDuration;

		/// <summary>
		/// Called when frame rate information calculated.
		/// </summary>
		public event EventHandler<FrameRateInfoReadyEventArgs> FrameRateInfoReady = delegate { };

		/// <summary>
		/// Start measuring.
		/// </summary>
		public void Start()
		{
			// Starting always resets first, so a restart drops any partial window and frame count.
			Stop();
			_stopwatch.Start();
		}

		/// <summary>
		/// Stop measuring.
		/// </summary>
		public void Stop()
		{
			_stopwatch.Stop();
			_stopwatch.Reset();
			_startTime = 0;
			_frameCount = 0;
			_lastFrameTime = 0;
			_minFrameDuration = long.MaxValue;
			_maxFrameDuration = 0;
		}

		/// <summary>
		/// Calculates fps for 1 second periods.
		/// </summary>
		/// <remarks>
		/// If multiple media streams are opened then this routine need
		/// to be called from one place only otherwise it will calculate
		/// an average frame rate for all the streams.
		/// </remarks>
		public void FrameTick()
		{
			var elapsedMilliseconds = _stopwatch.ElapsedMilliseconds;
			++_frameCount;

			// A zero _lastFrameTime means no previous frame in this window, so the first frame
			// gives no duration. A real frame at exactly 0 ms is also treated this way.
			if (_lastFrameTime != 0)
			{
				_minFrameDuration = Math.Min(_minFrameDuration, (elapsedMilliseconds - _lastFrameTime));
				_maxFrameDuration = Math.Max(_maxFrameDuration, (elapsedMilliseconds - _lastFrameTime));
			}
			_lastFrameTime = elapsedMilliseconds;

			// Calculate FPS if more than 1 second past since last time
			if (elapsedMilliseconds - _startTime >= 1000)
			{
				var elapsedInTicks = elapsedMilliseconds - _startTime;
				// fps could be calculated also with long fractions, but little bit calculation intensive operation.
				var fpsValue = ((double)_frameCount / elapsedInTicks) * 1000;
				// If only one frame fell in the window, min stays long.MaxValue, and casting it to
				// int gives -1.
				var frameRateInfo = new FrameRateInfo(fpsValue, (int)_minFrameDuration, (int)_maxFrameDuration);
				// The handler runs synchronously on the caller's thread before the window is
				// reset.
				FrameRateInfoReady(this, new FrameRateInfoReadyEventArgs {FrameRateInfo = frameRateInfo});
				_startTime = elapsedMilliseconds;
				_frameCount = 0;
				_lastFrameTime = 0;
				_minFrameDuration = long.MaxValue;
				_maxFrameDuration = 0;
			}
		}
	}
}
