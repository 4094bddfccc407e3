/*
 * Repeatedly runs a ping callback on a one-shot timer, waiting the configured timeout after each
 * ping finishes before starting the next. PingStart fires the first ping at once and PingStop ends
 * the cycle. A lock on _sync guards the timer against concurrent Dispose, and the stopped flag
 * decides whether OnTimer rearms.
 */
using System;
using System.Threading;
using VideoOS.Utilities.Timers;
using ITimer = VideoOS.Utilities.Timers.ITimer;

namespace VideoOS.Recorder
{
	internal sealed class PingManager : IDisposable, IPingManager
	{
		private ITimer _timer;
		private Action _pingAction;
		private object _sync = new object();
		private TimeSpan _timeout;
		/// <summary>
		/// Starts true so no rearm happens before PingStart; it is checked after each ping, so
		/// PingStop during a running ping ends the cycle.
		/// </summary>
		private volatile bool _isStopped = true;

		public PingManager(Action pingAction)
			: this(pingAction, new ThreadingTimerWrapper()) { }

		internal PingManager(Action pingAction, ITimer timer)
		{
			if (timer == null)
			{
				throw new ArgumentNullException(nameof(timer));
			}

			if (pingAction == null)
			{
				throw new ArgumentNullException(nameof(pingAction));
			}

			_timer = timer;
			_pingAction = pingAction;
			_timer.Elapsed += OnTimer;
		}

		#region IPingManager Implementation

		public void PingStart(TimeSpan timeout)
		{
			if (timeout.TotalMilliseconds <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(timeout), "Timespan needs to be greater than 0");
			}

			if (timeout.TotalMilliseconds > 4.294967294E+09)
			{
				throw new ArgumentOutOfRangeException(nameof(timeout), "Time-out interval must be less than 2^32-2 milliseconds.");
			}
			_timeout = timeout;
			lock (_sync)
			{
				if (_timer != null)
				{
					_isStopped = false;
					// Zero due time fires the first ping immediately; an infinite period makes the
					// timer one-shot, leaving OnTimer to rearm it.
					_timer.StartTimer(TimeSpan.Zero, Timeout.InfiniteTimeSpan);
				}
			}
		}

		public void PingStop()
		{
			lock (_sync)
			{
				if (_timer != null)
				{
					_isStopped = true;
					_timer.StopTimer();
				}
			}
		}
		#endregion
		private void OnTimer(object source, EventArgs e)
		{
			lock (_sync)
			{
				if (_timer != null)
				{
					_timer.StopTimer();
				}
			}
			try
			{
				// Runs outside the lock so PingStop and Dispose are not blocked while a ping is in
				// progress.
				_pingAction.Invoke();
			}
			finally
			{
				lock (_sync)
				{
					if (_timer != null && !_isStopped)// check if _timer was disposed between the moment Elapsed event arrives and till the lock
					{
						// With a 5 s timeout and a ping that takes 2 s, ping starts are about 7 s
						// apart.
						_timer.StartTimer(_timeout, Timeout.InfiniteTimeSpan);
					}
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (_sync)
				{
					if (_timer != null)
					{
						((IDisposable)_timer).Dispose();
						// Null makes later PingStart, PingStop and OnTimer calls skip the timer.
						_timer = null;
					}
				}
			}
		}

	}
}
