using System;
using System.Collections;
using System.Data;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Contains information about Recorder Plugins.
    /// </summary>
    public class RecorderPlugin : IConfigurationItem, IConfigurationItemRow
    {
        /// <summary>
        /// Held for symmetry with other items; no member here reads it.
        /// </summary>
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.RecorderPluginsRow _datarow;

        /// <summary>
        /// Initializes a new instance of the RecorderPlugin class.
        /// </summary>
        public RecorderPlugin(ConfigurationManager configurationManager, ConfigurationDataSet.RecorderPluginsRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// Row data belonging to this configuration item.
        /// </summary>
        public DataRow DataRow
        {
            get
            {
                return _datarow;
            }
        }

        /// <summary>
        /// All IDs are GUIDs.
        /// </summary>
        public Guid ID
        {
            get
            {
                // Throws FormatException if the stored ID is not a valid GUID string.
                return new Guid(_datarow.IDRecorderPlugin);
            }
            set
            {
                _datarow.IDRecorderPlugin = value.ToString();
            }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get
            {
                return _datarow.Name;
            }
            set
            {
                _datarow.Name = value;
            }
        }

        /// <summary>
        /// Shows only the text after the last dot of Name, e.g. "A.B.CNC" gives "CNC"; a name
        /// without dots is returned whole.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // fx returns just the last part
                // - full name: "Recorder Plugins.QuadaRo.CNC", portion to be displayed: "CNC"
                string[] split = _datarow.Name.Split('.');
                return split[split.Length - 1];
            }
        }

        /// <summary>
        /// Description.
        /// </summary>
        public string Description
        {
            get
            {
                return _datarow.Description;
            }
            set
            {
                _datarow.Description = value;
            }
        }

        /// <summary>
        /// Returns the Recorder plugin name.
        /// </summary>
        public override string ToString()
        {
            return _datarow.Name;
        }

        public string DisplaySortKey
        {
            get { return Name; }
        }
    }

    /// <summary>
    /// Contains information about configured recorder plugins.
    /// </summary>
    public class RecorderPlugins : DictionaryBase
    {
        private ConfigurationManager _manager;
        private ConfigurationDataSet.RecorderPluginsDataTable _table;

        public RecorderPlugins(ConfigurationManager manager)
        {
            if (manager == null)
                throw new ArgumentNullException("manager");

            _manager = manager;
            _table = _manager.Dataset.RecorderPlugins;
            // The table must be loaded before its rows are wrapped, or the dictionary starts out
            // empty.
            _manager.EnsureTableDataLoaded(_table);
            // build table for things to begin with
            foreach (ConfigurationDataSet.RecorderPluginsRow row in _table.Rows)
                Add(row);
        }

        /// <summary>
        /// Returns the Recorder plugin associated with the &quot;recorderPluginId&quot;.
        /// </summary>
        public RecorderPlugin this[Guid recorderPluginId]
        {
            get
            {
                // Returns null for an unknown ID, which Remove relies on.
                return (RecorderPlugin) Dictionary[recorderPluginId];
            }
        }

        /// <summary>
        /// Returns a collection containing all the RecorderPlugin IDs.
        /// </summary>
        public ICollection Keys
        {
            get
            {
                return Dictionary.Keys;
            }
        }

        /// <summary>
        /// Returns a collection containing all RecorderPlugins.
        /// </summary>
        public ICollection Values
        {
            get
            {
                return Dictionary.Values;
            }
        }

        public RecorderPlugin Add(ConfigurationDataSet.RecorderPluginsRow row)
        {
            RecorderPlugin recorderPlugin = new RecorderPlugin(_manager, row);
            // Dictionary.Add throws ArgumentException on a duplicate ID, leaving the row already
            // added to the table in the second overload.
            Dictionary.Add(recorderPlugin.ID, recorderPlugin);
            return recorderPlugin;
        }

        public RecorderPlugin Add(
                 Guid recorderPluginId, string name, string description)
        {
            RecorderPlugin recorderPlugin = new RecorderPlugin(_manager,
                _table.AddRecorderPluginsRow(DateTime.UtcNow, recorderPluginId.ToString(), name, description));
            Dictionary.Add(recorderPlugin.ID, recorderPlugin);
            return recorderPlugin;
        }

        /// <summary>
        /// Checks, if the recorderPluginId-param is in the collection.
        /// </summary> 
        public bool Contains(Guid recorderPluginId)
        {
            return Dictionary.Contains(recorderPluginId);
        }

        /// <summary>
        /// Removes the element/s with the specified recorderPluginId.
        /// </summary>
        public void Remove(Guid recorderPluginId)
        {

            // A missing entry is treated as already removed, so repeated or cascaded calls are
            // harmless.
            if (this[recorderPluginId] == null)
                return; // already deleted - cascaded delete

            DataRow dataRow = this[recorderPluginId].DataRow;

            // The dictionary entry is dropped before the row is deleted, so the item is gone from
            // lookups even if Delete throws.
            Dictionary.Remove(recorderPluginId);
            dataRow.Delete();
        }

        /// <summary>
        /// Clear all elements
        /// </summary> 
        public void Clear()
        {
            // Remove all is fast about deleting feature, but requires other pass to physically remove elements
            ArrayList removes = new ArrayList();
            // IDs are copied first because Remove changes the dictionary being enumerated.
            foreach (RecorderPlugin recorderPlugin in Values)
                removes.Add(recorderPlugin.ID);

            foreach (Guid deleteID in removes)
                Remove(deleteID);
        }
    }
}
