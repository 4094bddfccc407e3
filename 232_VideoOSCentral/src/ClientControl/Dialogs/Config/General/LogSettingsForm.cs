/*
 * Dialog for the server's log settings: tracing, and how many days the log, closed alarms and
 * other alarms are kept. The dialog is filled from a GeneralSettings object, and Accept writes the
 * edited values back into that same object.
 */
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Dialogs.Config.General
{
	/// <summary>
	/// The server's log settings: tracing, and how many days the log, closed alarms and alarms
	/// without a close time are kept.
	/// </summary>
	public class LogSettingsForm : EditForm
	{
		internal GeneralSettings generalSettings;
		private readonly CheckBox trace;
		private readonly NumericUpDown daysToKeepLog;
		private readonly NumericUpDown daysToKeepClosed;
		private readonly NumericUpDown daysToKeepOther;

		public LogSettingsForm(GeneralSettings generalSettings, SharedGUIdata sharedGUIdata) : base("Log settings")
		{
			this.generalSettings = generalSettings;
			// The row has no label because the check box shows its own text.
			AddRow(null, trace = NewCheckBox("Trace", generalSettings.trace));
			// Each day count is limited to 3650 by the number control.
			AddRow("Days to keep the log", daysToKeepLog = NewNumber(generalSettings.daysToKeepLog, 3650));
			AddRow("Days to keep closed alarms", daysToKeepClosed = NewNumber(generalSettings.daysToKeepClosed, 3650));
			AddRow("Days to keep other alarms (0: always)", daysToKeepOther = NewNumber(generalSettings.daysToKeepOther, 3650));
		}

		/// <summary>
		/// Always accepts. The control values are decimals and are cast to int, then written into
		/// the GeneralSettings instance the caller passed in.
		/// </summary>
		protected override bool Accept()
		{
			generalSettings.trace = trace.Checked;
			generalSettings.daysToKeepLog = (int)daysToKeepLog.Value;
			generalSettings.daysToKeepClosed = (int)daysToKeepClosed.Value;
			generalSettings.daysToKeepOther = (int)daysToKeepOther.Value;
			return true;
		}
	}
}
