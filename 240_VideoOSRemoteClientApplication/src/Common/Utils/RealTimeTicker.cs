using System;
using System.Diagnostics;
using System.Threading;

namespace VideoOS.RemoteClient.Application.Common.Utils
{
	/// <summary>
	/// Class is used to run tick events at a specific interval. The clock time of the tick events is as close to the clock time at creation as possible,
	///  even if the calls in between take some computer time.
	/// </summary>
	internal class RealTimeTicker
	{
		/// <summary>
		/// Event args for the Tick event.
		/// </summary>
		public class TickEventArgs : EventArgs
		{
			/// <summary>
			/// Precise time that has passed since start.
			/// </summary>
			public long Milliseconds { get; set; }

			/// <summary>
			/// Time that has passed since last call.
			/// </summary>
			public long Delta { get; set; }
		}

		private readonly Thread _tickThread;
		private long _prevMilliseconds;

		private volatile bool _closed;

		private EventHandler<TickEventArgs> _tick;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="interval">Tick interval duration in milliseconds.</param>
		public RealTimeTicker(int interval)
		{
			Interval = interval;
			// The stopwatch and thread start at once, but ticks wait until the first handler is
			// added and sets the reset event.
			_stopwatch.Start();
			_tickThread = new Thread(ThreadMethod)
			{
				Name = "RealTimeTicker tick thread",
				IsBackground = true
			};
			_tickThread.Start();
		}

		/// <summary>
		/// Event is raised on given interval.
		/// </summary>
		public event EventHandler<TickEventArgs> Tick
		{
			add
			{
				if (!_closed)
				{
					_resetEvent.Set();
					// Handlers added after Close are ignored.
					_tick += value;
				}
			}
			remove
			{
				_tick -= value;
				// Removing the last handler pauses the thread at Wait. It is left set after Close
				// so the thread can wake up and exit.
				if (_tick == null && !_closed) _resetEvent.Reset();
			}
		}

		/// <summary>
		/// Interval of tick events in milliseconds.
		/// </summary>
		public int Interval { get; }

		/// <summary>
		/// Close the tick object. It is not usable after closing.
		/// </summary>
		public void Close()
		{
			_closed = true;
			_resetEvent.Set();
		}

		private readonly Stopwatch _stopwatch = new Stopwatch();
		private readonly ManualResetEventSlim _resetEvent = new ManualResetEventSlim(false);
		private void ThreadMethod()
		{
			while (true)
			{
				_resetEvent.Wait();
				if (_closed) break;
				var ms = _stopwatch.ElapsedMilliseconds;
				var delta = ms - _prevMilliseconds;
				_tick?.Invoke(this, new TickEventArgs { Milliseconds = ms, Delta = delta });
				_prevMilliseconds = ms;
				// Sleeps to the next interval boundary measured from creation, so slow handlers do
				// not add drift. For example, with a 40 ms interval at 95 ms it sleeps 25 ms.
				var ms2 = Interval - ms % Interval;
				Thread.Sleep((int)ms2);
			}
			// The thread disposes the event itself, because only it knows when it has stopped
			// waiting.
			_resetEvent.Dispose();
		}
	}
}
