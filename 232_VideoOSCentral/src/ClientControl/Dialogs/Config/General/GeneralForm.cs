using System.Collections;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Dialogs.Config.General
{
	/// <summary>
	/// The general settings that the map settings leave: the key and value pairs of the server
	/// information that the rule engine reads.
	/// </summary>
	public class GeneralForm : EditForm
	{
		internal GeneralSettings generalSettings;
		private readonly DataGridView grid = new DataGridView();

		public GeneralForm(GeneralSettings generalSettings, SharedGUIdata sharedGUIdata) : base("General settings")
		{
			this.generalSettings = generalSettings;
			grid.Columns.Add("key", "Key");
			grid.Columns.Add("value", "Value");
			grid.Width = 400;
			grid.Height = 200;
			foreach (DictionaryEntry entry in generalSettings.serverInfo)
				grid.Rows.Add(entry.Key, entry.Value);
			AddRow(null, grid);
		}

		protected override bool Accept()
		{
			Hashtable serverInfo = new Hashtable();
			foreach (DataGridViewRow row in grid.Rows)
			{
				string key = row.Cells[0].Value as string;
				if (row.IsNewRow || string.IsNullOrEmpty(key))
					continue;
				serverInfo[key.Trim()] = (row.Cells[1].Value as string) ?? "";
			}
			generalSettings.serverInfo = serverInfo;
			return true;
		}
	}
}
