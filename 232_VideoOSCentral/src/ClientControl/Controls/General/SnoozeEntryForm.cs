namespace VideoOS.Central.ClientControl.Controls.General
{
	/// <summary>
	/// Asks for how long, or until when, a device's alarms snooze: the same entry as the alarm
	/// disable dialog.
	/// </summary>
	public class SnoozeEntryForm : AlarmDisableForm
	{
		public SnoozeEntryForm(string name) : base(name)
		{
		}

		/// <summary>
		/// The UTC ticks at which the snooze ends; 0 unless the entry was saved.
		/// </summary>
		internal long SnoozeUntilTicks
		{
			get { return DisableUntilTicks; }
		}
	}
}
