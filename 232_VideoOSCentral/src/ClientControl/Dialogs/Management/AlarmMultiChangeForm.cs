/*
 * Dialog that sets one new state on several alarms ticked in the alarm list. The combo box offers
 * only the states an operator may select and that are available. OK sends a single command with
 * every alarm's key, the chosen state and the operator's display name.
 */
using System.Collections;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Controls.Alarm;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.ClientControl.Dialogs.Management
{
	/// <summary>
	/// Gives the alarms ticked in the alarm list one new state (one the operator may select);
	/// OK sends the change.
	/// </summary>
	internal class AlarmMultiChangeForm : EditForm
	{
		private readonly ServerData serverData;
		private readonly SharedGUIdata sharedGUIdata;
		private readonly ArrayList items;
		private readonly ComboBox state = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

		internal AlarmMultiChangeForm(ServerData serverData, SharedGUIdata sharedGUIdata, ArrayList items) : base("Change alarms")
		{
			this.serverData = serverData;
			this.sharedGUIdata = sharedGUIdata;
			this.items = items;
			AddRow("Alarms", new Label { Text = items.Count.ToString(), AutoSize = true });
			// A state is listed only when it is both selectable by the operator and available.
			for (int i = 1; i <= AlarmInfo.STATEMAX; i++)
			{
				AlarmInfo.stateEnum s = (AlarmInfo.stateEnum)i;
				if (AlarmInfo.canUserSelect(s) && sharedGUIdata.StateAvailable(s))
					state.Items.Add(new StateItem(s, sharedGUIdata.GetStateText(s)));
			}
			AddRow("New state", state);
		}

		protected override bool Accept()
		{
			StateItem selected = state.SelectedItem as StateItem;
			// Stays open when no state is chosen or there are no alarms to change.
			if (selected == null || items.Count == 0)
				return false;
			ArrayList keys = new ArrayList();
			// Every element of items must be an AlarmDisplayGridItem, or the foreach cast throws.
			foreach (AlarmDisplayGridItem item in items)
				keys.Add(item.GetKey());
			// One command covers all the keys; the state is sent as its number.
			serverData.serverCommandThread.setAlarmStates(keys, (int)selected.State, sharedGUIdata.DisplayName);
			return true;
		}

		/// <summary>
		/// Wraps a state for the combo box; ToString supplies the text shown, and State is what is
		/// sent.
		/// </summary>
		private class StateItem
		{
			internal readonly AlarmInfo.stateEnum State;
			private readonly string text;

			internal StateItem(AlarmInfo.stateEnum state, string text)
			{
				State = state;
				this.text = text;
			}

			public override string ToString()
			{
				return text;
			}
		}
	}
}
