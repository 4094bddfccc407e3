/*
 * Dialog that edits the alarm list's view filter: states, only the operator's own alarms, and an
 * optional period. It is built from the current AlarmFilterSettings. GetAlarmFilterSettings then
 * returns new settings that copy the camera, server and Other values unchanged and take everything
 * else from the controls.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.ClientControl.Dialogs.Management
{
	/// <summary>
	/// The view filter of the alarm list: which states it shows, only the operator's own alarms,
	/// and a period. The camera and servers come from the tree and are kept.
	/// </summary>
	internal class AlarmFilterForm : EditForm
	{
		private readonly AlarmFilterSettings settings;
		private readonly SharedGUIdata sharedGUIdata;
		private readonly CheckedListBox states = new CheckedListBox { CheckOnClick = true, Height = 160 };
		private readonly CheckBox own;
		private readonly CheckBox period;
		private readonly DateTimePicker start = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "g" };
		private readonly DateTimePicker end = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "g" };

		internal AlarmFilterForm(ServerData serverData, SharedGUIdata sharedGUIdata, AlarmFilterSettings settings) : base("Alarm filter")
		{
			this.settings = settings;
			this.sharedGUIdata = sharedGUIdata;
			// States are numbered from 1 to STATEMAX; states that are not available are not
			// listed. A null StateChoice ticks every state, and otherwise a state is ticked when
			// its text is in the list.
			for (int i = 1; i <= AlarmInfo.STATEMAX; i++)
			{
				AlarmInfo.stateEnum state = (AlarmInfo.stateEnum)i;
				if (!sharedGUIdata.StateAvailable(state))
					continue;
				string text = sharedGUIdata.GetStateText(state);
				states.Items.Add(text, settings.StateChoice == null || settings.StateChoice.Contains(text));
			}
			AddRow("States", states);
			AddRow(null, own = NewCheckBox("Only my alarms", settings.OwnChoice));
			// A period start of 0 ticks means there is no period.
			AddRow(null, period = NewCheckBox("Period", settings.PeriodStartChoice != 0));
			// With no stored period, the pickers start at today's midnight and at the current
			// time.
			start.Value = settings.PeriodStartChoice != 0 ? new DateTime(settings.PeriodStartChoice) : DateTime.Now.Date;
			end.Value = settings.PeriodEndChoice != 0 ? new DateTime(settings.PeriodEndChoice) : DateTime.Now;
			AddRow("From", start);
			AddRow("To", end);
		}

		protected override bool Accept()
		{
			// The order of the two dates is checked only when the period is ticked.
			if (period.Checked && end.Value < start.Value)
				return false;
			return true;
		}

		internal AlarmFilterSettings GetAlarmFilterSettings()
		{
			AlarmFilterSettings result = new AlarmFilterSettings(sharedGUIdata);
			result.CameraChoice = settings.CameraChoice;
			result.serverGuids = settings.serverGuids;
			result.serverNames = settings.serverNames;
			result.Other = settings.Other;
			// StateChoice is set only when some state is unticked. With all states ticked it is
			// left unset, which matches the constructor's reading of null as all states.
			if (states.CheckedItems.Count != states.Items.Count)
			{
				result.StateChoice = new ArrayList();
				foreach (string text in states.CheckedItems)
					result.StateChoice.Add(text);
			}
			result.OwnChoice = own.Checked;
			// Without a period, the start and end stay unset; with a period, both are stored as
			// DateTime ticks.
			if (period.Checked)
			{
				result.PeriodStartChoice = start.Value.Ticks;
				result.PeriodEndChoice = end.Value.Ticks;
			}
			return result;
		}
	}
}
