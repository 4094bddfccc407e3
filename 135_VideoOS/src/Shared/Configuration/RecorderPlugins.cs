using System;
using System.Collections;
using System.Data;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// A collection of all the RecorderPlugins defined
    /// Enumerating of the this collection will produce the RecorderPlugin children elements
    /// </summary>
    public class RecorderPlugins : DictionaryBase
    {
        /// <summary>
        /// Initialize a new instance of RecorderPlugins
        /// </summary>
        public RecorderPlugins(ConfigurationManager manager)  : this(manager, System.Guid.Empty)
        {
        }
        /// <summary>
        /// Initialize a new instance of RecorderPlugins for a specific Recorder
        /// </summary>
        public RecorderPlugins(ConfigurationManager manager, System.Guid IDRecorder)
        {
            _manager = manager;
            _table = _manager.Dataset.RecorderPlugins;

            // Guid.Empty means no recorder filter: every row of the RecorderPlugins table is
            // wrapped.
            if (IDRecorder == Guid.Empty)
            {
                DataView view = new DataView(_table);
                foreach (System.Data.DataRowView rowView in view)
                {
                    Add((ConfigurationDataSet.RecorderPluginsRow)rowView.Row);
                }
            }
            else
            {
                DataView dataView = new DataView(_manager.Dataset.RecorderPluginRecorder);
                // The filter compares the string form of the Guid, so the IDRecorder column must
                // hold the same default "D" format that Guid.ToString produces.
                dataView.RowFilter = "IDRecorder='" + IDRecorder.ToString() + "'";
                foreach (DataRowView rowView in dataView)
                {
                    ConfigurationDataSet.RecorderPluginRecorderRow row = (ConfigurationDataSet.RecorderPluginRecorderRow)rowView.Row;
                    // A link row can name a plugin that has no row in the plugins table; such
                    // links are skipped instead of failing.
                    ConfigurationDataSet.RecorderPluginsRow recorderPluginsRow = _table.FindByIDRecorderPlugin(row.IDRecorderPlugin);
                    if (recorderPluginsRow != null)
                    {
                        // Add throws ArgumentException if the same plugin is linked twice to this
                        // recorder, because the dictionary key must be unique.
                        Add(recorderPluginsRow);
                    }
                }
            }
        }
        /// <summary>
        /// Create a new collection filtered for a specific Recorder
        /// </summary>
        public RecorderPlugins Filter(System.Guid IDRecorder)
        {
            // Builds a fresh collection from the dataset, so it does not reflect items added to
            // this instance only in memory.
            return new RecorderPlugins(_manager, IDRecorder);
        }

        /// <summary>
        /// Indexed property to find a RecordingPlugin based on ID.
        /// </summary>
        public RecorderPlugin this[System.Guid IDRecorderPlugin]
        {
            // Returns null, not an exception, when the ID is absent; Remove depends on that.
            get { return (RecorderPlugin)Dictionary[IDRecorderPlugin]; }
        }

        /// <summary>
        /// Gets an ICollection containing the keys of the DictionaryBase.
        /// </summary>
        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        /// <summary>
        /// Gets an ICollection containing the values of the DictionaryBase.
        /// </summary>
        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// Add a new RecordingPlugin based on the row from DataSet
        /// </summary>
        public RecorderPlugin Add(ConfigurationDataSet.RecorderPluginsRow row)
        {
            RecorderPlugin e = new RecorderPlugin(_manager, row);
            // Keys are the plugin Guid; a duplicate ID throws here after the wrapper is built.
            Dictionary.Add(e.ID, e);

            return e;
        }

        public RecorderPlugin Add(System.Guid IDRecorderPlugin, string name, string description)
        {
            // The dataset row is added before the dictionary insert, so a duplicate ID that throws
            // at the dictionary leaves the new row in the table.
            RecorderPlugin e = new RecorderPlugin(_manager, _table.AddRecorderPluginsRow(DateTime.UtcNow, IDRecorderPlugin.ToString(), name, description));
            Dictionary.Add(e.ID, e);
            return e;
        }

        /// <summary>
        /// Determine whether the collection contains the specified RecordingPlugin.
        /// </summary>
        public bool Contains(System.Guid IDRecorderPlugin)
        {
            return Dictionary.Contains(IDRecorderPlugin);
        }
        /// <summary>
        /// Removes the element with the specified key from the DictionaryBase.
        /// </summary>
        public void Remove(System.Guid IDRecorderPlugin)
        {
            if (this[IDRecorderPlugin] == null)
            {
                return; // not present, ignore
            }

            // The row is read before the dictionary entry is removed, since the indexer no longer
            // finds it afterwards.
            ConfigurationDataSet.RecorderPluginsRow row = this[IDRecorderPlugin].DataRow;
            Dictionary.Remove(IDRecorderPlugin);
            // Delete marks the row for removal in the dataset; it is not removed from the database
            // until the dataset is saved.
            row.Delete();
        }
        /// <summary>
        /// Removes all RecordingPlugins from the collection
        /// </summary>
        public void Clear()
        {
            // IDs are copied first because Remove changes the dictionary, and changing it while
            // enumerating Values throws.
            ArrayList toDelete = new ArrayList();
            foreach (RecorderPlugin webApp in Values)
            {
                toDelete.Add(webApp.ID);
            }
            foreach (System.Guid id in toDelete)
            {
                Remove(id);
            }
        }

        private VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RecorderPluginsDataTable _table;
        private ConfigurationManager _manager;
    }
}
