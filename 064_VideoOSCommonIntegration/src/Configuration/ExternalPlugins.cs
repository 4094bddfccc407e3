using System;
using System.Collections;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	public class ExternalPlugins : DictionaryBase
	{
		private ConfigurationDataSet.ExternalPluginsDataTable _table;
		private ConfigurationManager _configurationManager;

		public ExternalPlugins(ConfigurationManager manager)
		{
			_configurationManager = manager;
			_table = _configurationManager.Dataset.ExternalPlugins;
			// A default DataView lists only current rows, so rows already marked deleted are
			// skipped.
			DataView dv = new DataView(_table);
			foreach (DataRowView drv in dv)
				Add((ConfigurationDataSet.ExternalPluginsRow)drv.Row);
		}
		public ExternalPlugin this[Guid PluginID]
		{
			get
			{
				return (ExternalPlugin)Dictionary[PluginID];
			}
		}
		public ICollection Keys
		{
			get
			{
				return Dictionary.Keys;
			}
		}
		public ICollection Values
		{
			get
			{
				return Dictionary.Values;
			}
		}

		public ExternalPlugin Add(ConfigurationDataSet.ExternalPluginsRow row)
		{
			ExternalPlugin v = new ExternalPlugin(_configurationManager, row);
			// A duplicate PluginID throws ArgumentException.
			Dictionary.Add(v.PluginID, v);
			return v;
		}
		public ExternalPlugin Add(Guid PluginID, string pluginType, string data)
		{
			ExternalPlugin v = new ExternalPlugin(_configurationManager, _table.AddExternalPluginsRow(DateTime.UtcNow, PluginID.ToString(), pluginType, data));
			Dictionary.Add(v.PluginID, v);
			return v;
		}

		public bool Contains(Guid PluginID)
		{
			return Dictionary.Contains(PluginID);
		}
		public void Remove(Guid PluginID)
		{
			// Unknown IDs are ignored.
			if (this[PluginID] == null)
				return;
			// Read the row before removing the entry, since the indexer returns null once the key
			// is gone.
			ConfigurationDataSet.ExternalPluginsRow row = this[PluginID].DataRow;
			Dictionary.Remove(PluginID);
			row.Delete();
		}

		public void Clear()
		{
			ArrayList pluginsToRemove = new ArrayList();
			foreach (ExternalPlugin plugin in Values)
				pluginsToRemove.Add(plugin.PluginID);

			// IDs are copied first because Remove changes the dictionary, and enumerating Values
			// while it changes would throw.
			foreach (Guid pluginID in pluginsToRemove)
				Remove(pluginID);
		}
	}

}
