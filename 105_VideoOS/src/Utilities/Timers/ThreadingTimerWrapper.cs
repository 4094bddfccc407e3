using System;
using System.Threading;

namespace VideoOS.Utilities.Timers
{
	/// <summary>
	/// Use .Net TimerThreading.Timer class to implement Timer interface.
	/// </summary>
	public class ThreadingTimerWrapper : ITimer, IDisposable
	{
		private Timer _timer;

		/// <summary>
		/// Default constructor - set the threading.timer object
		/// </summary>
		public ThreadingTimerWrapper()
		{
			// Constructed with a callback only, so the timer stays idle and nothing fires until
			// StartTimer calls Change.
			_timer = new Timer(TimerCallback);
		}

		/// <summary>
		/// Start the timer now for delay = 0 and period specified in constructor.
		/// </summary>
		/// <remarks>
		/// Not supported because it is not possible to have period 0 (no timer), but still hold on to dynamic delay and period
		/// Call StartTimer(TimeSpan delay, TimeSpan period) with delay = 0 and period you want instead.
		/// </remarks>
		public void StartTimer()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Start an timer with delay and period specified.
		/// If the timer is already going, it is reset with the new delay and period values.
		/// </summary>
		/// <param name="delay">TimeSpan that the timer will wait to give first callback</param>
		/// <param name="period">TimeSpan between periodic callbacks. (If set to 0 or negative no periodic callback)</param>
		public void StartTimer(TimeSpan delay, TimeSpan period)
		{
			_timer.Change(delay, period);
		}

		/// <summary>
		/// Stop the timer.
		/// </summary>
		public void StopTimer()
		{
			// Infinite due time and period disarm the timer without disposing it, so StartTimer
			// can arm it again later.
			_timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
		}

		/// <summary>
		/// Event to call when timer callback is fired
		/// </summary>
		public event EventHandler Elapsed;

		/// <summary>
		/// Threading timer callback - fire Elapsed event.
		/// </summary>
		/// <param name="state">State of timer provided by OS</param>
		public void TimerCallback(object state)
		{
			// Called on a thread-pool thread, so Elapsed handlers must marshal to the user
			// interface thread themselves.
			if (Elapsed != null)
			{
				Elapsed(this, new EventArgs());
			}
		}

		#region IDisposable

		private void StopAndDisposeTimer()
		{
			if (_timer != null)
			{
				_timer.Change(Timeout.Infinite, Timeout.Infinite);
			}
			WaitHandle waitHandle = null;
			try
			{
				if (_timer != null)
				{
					// Dispose with a wait handle signals only after callbacks already queued have
					// finished, so no Elapsed is still running once this returns.
					waitHandle = new AutoResetEvent(false);
					_timer.Dispose(waitHandle);
					waitHandle.WaitOne();
				}
				// Clearing the field makes a second Dispose call do nothing.
				_timer = null;
			}
			finally
			{
				if (waitHandle != null)
				{
					waitHandle.Dispose();
				}
			}
		}

		/// <summary>
		/// Call this to explicitly Dispose the ThreadingTimerWrapper
		/// </summary>
		public void Dispose()
		{
			// No finalizer we have no unmanaged resouces to clean up.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose class resources.
		/// </summary>
		/// <param name="disposing">
		/// Methods called from some sort of manual dispose or close should all call Dispose with disposing=true.
		/// MS only supplies a finalizer (destructor) we don't however and if we did we should use false because these objects are no longer valid.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// We have not base class to call dispose on.
				StopAndDisposeTimer();
			}
		}
		#endregion
	} // class
        
} // namespace
