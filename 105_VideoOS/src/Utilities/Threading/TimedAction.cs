using System;
using System.Windows.Threading;

namespace VideoOS.Utilities.Threading
{
	/// <summary>
	/// Class that allows easy way to execute a method on the GUI thread with delay.
	/// </summary>
	/// <remarks>
	/// Use this class executed an action on the WPF dispatcher thread after the specified delay.
	/// 
	/// This will create a temporary dispatcher timer that will call use the specified action
	/// as the Tick event handler. 
	/// The timer will be stopped during the Tick (even if an exception should be thrown)
	/// An event to remove handler will be made from the timer.
	/// 
	/// </remarks>
	public static class TimedAction
	{
		/// <summary>
		/// Execute the specified action on GUI thread after the specified timespan.
		/// </summary>
		/// <param name="action"></param>
		/// <param name="delay"></param>
		public static void ExecuteWithDelay(Action action, TimeSpan delay)
		{
			// A DispatcherTimer belongs to the dispatcher of the creating thread, so call this
			// from the user interface thread for the action to run there.
			DispatcherTimer timer = new DispatcherTimer();
			timer.Tick += new EventHandler(timer_Tick);
			timer.Interval = delay;
			// The action rides in Tag so one static handler serves every timer without a closure.
			timer.Tag = action;
			timer.Start();
		}

		/// <summary>
		/// Timer callback
		/// </summary>
		/// <param name="sender">Always a DispatcherTimer object</param>
		/// <param name="e">Ignored</param>
		private static void timer_Tick(object sender, EventArgs e)
		{
			DispatcherTimer timer = (DispatcherTimer)sender;
			// Stopped and unhooked before the action runs, so it runs once and the timer is
			// released even if the action throws.
			timer.Stop();
			timer.Tick -= new EventHandler(timer_Tick);
			((Action)timer.Tag)();
		}
	}
}
