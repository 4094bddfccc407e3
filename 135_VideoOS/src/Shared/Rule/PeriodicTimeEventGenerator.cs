using System;
using System.Threading;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Raises Timer on a thread-pool thread at wall-clock boundaries that are multiples of the
    /// interval, so events line up with the clock rather than with the start time.
    /// </summary>
    internal class PeriodicTimeEventGenerator
    {
		private RegisteredWaitHandle waitHandle = null;
		private AutoResetEvent waitObject = new AutoResetEvent(false);

		private PeriodicTimeGranularity granularity;
		private int interval;
		private DateTime nextEventTime;

		public delegate void PeriodicTimerEventHandler(object sender, PeriodicTimerEventArgs e);

		private object waitHandleSync = new object();

		// Constructor
		internal PeriodicTimeEventGenerator(int interval, PeriodicTimeGranularity granularity)
		{
			// Only divisors of 60 are accepted so every cycle ends exactly on the minute or hour
			// boundary; an interval of 7 would drift across boundaries.
			switch(interval)
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 10:
				case 12:
				case 15:
				case 20:
				case 30:
				case 60:
					//valid value
					break;
				default:
					throw new System.ArgumentException("The interval passed to the PeriodicTimeEventGenerator constructor must be a number by which 60 is divisible");
			}

			this.granularity = granularity;
			this.interval = interval;
		}

		// Event delegation
		public event PeriodicTimerEventHandler Timer;
		protected virtual void OnTimer(PeriodicTimerEventArgs e)
		{
			if(Timer != null)
				Timer(this,e);
		}

		public void Start()
		{
			//First of all make sure the timer is stopped
			this.Stop();

			//Activate the timer and wait for a reasonable moment.
			StartTimer(true);
		}

		public void Stop()
		{
			lock(waitHandleSync)
			{
				if(waitHandle != null)
				{
					// Unregister(null) cancels the pending wait; it does not wait for a callback
					// that is already running.
					waitHandle.Unregister(null);
					waitHandle = null;				
				}
			}
		}

		private void StartTimer(bool first)
		{
			int nextWait = CalculateNextWaitIntervalValues();

			lock(waitHandleSync)
			{
				if(!first && waitHandle == null)
					return;
				// executeOnlyOnce is true, so each registration fires once and WaitCallBack
				// re-arms the timer for the next boundary.
				waitHandle = ThreadPool.RegisterWaitForSingleObject(waitObject, new WaitOrTimerCallback(WaitCallBack), null, nextWait, true);
			}
		}

		/// <summary>
		/// Calculate how long the time event generator should wait before generating next event and return the value in milliseconds.
		/// </summary>
		/// <returns></returns>
		private int CalculateNextWaitIntervalValues()
		{
			int nextWaitMs;
			DateTime now;
			int nowValue;
			int nextEventValuePartOfTime;

			switch (granularity)
			{
				case PeriodicTimeGranularity.Seconds:
					nextEventValuePartOfTime = interval;
					now = DateTime.UtcNow;
					nowValue = now.Second;
					break;

				case PeriodicTimeGranularity.Minutes:
					nextEventValuePartOfTime = interval*60;
					now = DateTime.UtcNow;
					nowValue = now.Minute*60 + now.Second /*seconds*/;
					break;

				default:
					throw new ApplicationException("Unexpected granularity specifier for PeriodicTimeEventGenerator");
			}

			// Rounds the current position up to the next multiple of the period. Example: Minutes,
			// interval 15, time 10:07:30 gives nowValue 450, period 900, next 900, wait 450 s.
			int nextEventValue = (nowValue/nextEventValuePartOfTime)*nextEventValuePartOfTime + nextEventValuePartOfTime;
			nextWaitMs = (nextEventValue - nowValue)* 1000;
			// Stored so the callback can report the scheduled boundary time instead of the moment
			// it actually ran.
			nextEventTime = now.AddMilliseconds(nextWaitMs-now.Millisecond);
			
			// Subtracts the elapsed milliseconds of the current second and adds 200 ms so the wait
			// ends just after the boundary, never just before it.
			int resultValue = nextWaitMs-DateTime.UtcNow.Millisecond+200;
			return resultValue;
		}

		/// <summary>
		/// Force generation of a event at this time
		/// </summary>
		public void GenerateEventNow()
		{
			OnTimer(new PeriodicTimerEventArgs(DateTime.UtcNow, TimerReason.ManualRequest));
		}

		/// <summary>
		/// The event time is read before StartTimer, because StartTimer overwrites nextEventTime
		/// with the following boundary.
		/// </summary>
		private void WaitCallBack(Object state, bool timedout)
		{
			//Save time of this event
			DateTime eventTime = nextEventTime;
			//Restart timer again
			StartTimer(false);
			//Raise timer event
			OnTimer(new PeriodicTimerEventArgs(eventTime, TimerReason.TimerElapsed));
		}

		private void SystemEvents_TimeChanged(object sender, EventArgs e)
		{
			lock(waitHandleSync)
			{
				// Reacts only while the timer is running; Start inside the lock re-enters
				// waitHandleSync on the same thread, which Monitor allows.
				if(waitHandle != null)
				{
					//Raise time event
					OnTimer(new PeriodicTimerEventArgs(DateTime.UtcNow, TimerReason.SystemTimeChanged));
					//Stop old timer
					Start();
				}
			}
		}
	}
}
