/*
 * Immutable event data carrying when a periodic timer fired and its TimerReason; both are set once
 * in the constructor and exposed read-only.
 */
using System;

namespace VideoOS.Shared.Rule
{
	internal class PeriodicTimerEventArgs : EventArgs
	{
		DateTime eventTime;

		public DateTime EventTime
		{
			get 
			{ 
				return eventTime;
			}
		}

		TimerReason timerReason;
		public TimerReason TimerReason
		{
			get 
			{ 
				return timerReason;
			}
		}

		public PeriodicTimerEventArgs(DateTime eventTime, TimerReason timerReason)
		{
			this.eventTime = eventTime;
			this.timerReason = timerReason;
		}
	}
}
