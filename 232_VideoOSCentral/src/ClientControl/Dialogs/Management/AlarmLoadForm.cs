using System.Collections;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.ClientControl.Dialogs.Management
{
	/// <summary>
	/// The states whose alarms the client loads from the server (the load filter). States that
	/// are taken out are listed in ToRemove, so that their alarms leave the list.
	/// </summary>
	internal class AlarmLoadForm : EditForm
	{
		private readonly EnvContainer env;
		private readonly CheckedListBox states = new CheckedListBox { CheckOnClick = true, Height = 180 };

		/// <summary>
		/// The states taken out of the load filter (state, text).
		/// </summary>
		internal Hashtable ToRemove = new Hashtable();

		internal AlarmLoadForm(EnvContainer env) : base("Load alarms")
		{
			this.env = env;
			Hashtable loaded = env.serverData.loadFilter.states;
			for (int i = 1; i <= AlarmInfo.STATEMAX; i++)
			{
				AlarmInfo.stateEnum state = (AlarmInfo.stateEnum)i;
				if (env.sharedGUIdata.StateAvailable(state))
					states.Items.Add(new DictionaryEntry(state, env.sharedGUIdata.GetStateText(state)).Value, loaded == null || loaded[state] != null);
			}
			AddRow("States", states);
		}

		protected override bool Accept()
		{
			Hashtable loaded = env.serverData.loadFilter.states;
			Hashtable chosen = new Hashtable();
			for (int i = 1; i <= AlarmInfo.STATEMAX; i++)
			{
				AlarmInfo.stateEnum state = (AlarmInfo.stateEnum)i;
				string text = env.sharedGUIdata.GetStateText(state);
				int ix = states.Items.IndexOf(text);
				if (ix >= 0 && states.GetItemChecked(ix))
					chosen.Add(state, text);
				else if (loaded == null || loaded[state] != null)
					ToRemove.Add(state, text);
			}
			env.serverData.loadFilter.states = chosen;
			return true;
		}
	}
}
