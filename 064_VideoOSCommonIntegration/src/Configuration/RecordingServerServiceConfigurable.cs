/*
 * Exposes recording server service settings as a typed view over rows of the configuration
 * dataset, each setter writing straight into its row. The collection indexes these views by the
 * GUID parsed from each row's PKID in a rollback-aware dictionary, after the manager ensures the
 * table is loaded. A lookup that misses reloads the whole table from the data loader, merges it
 * into the local rows and tries again, returning null if the id is still absent. Remove goes
 * through this lookup and can trigger that reload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Calbevia.UtilityLibrary;

namespace VideoOS.Common.Integration.Configuration
{
    public sealed class RecordingServerServiceConfigurable : IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.RecordingServerServiceConfigurableRow _datarow;
        /// <summary>
        /// The manager is kept only to resolve Name through the recording server services
        /// collection.
        /// </summary>
        public RecordingServerServiceConfigurable(ConfigurationManager configurationManager, ConfigurationDataSet.RecordingServerServiceConfigurableRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        public DataRow DataRow
        {
            [DebuggerStepThrough]
            get { return _datarow; }
        }

        public DateTime LastModified
        {
            [DebuggerStepThrough]
            get { return _datarow.LastModified; }
            [DebuggerStepThrough]
            set { _datarow.LastModified = value; }
        }

        /// <summary>
        /// Parsed from the PKID string on every read; this is also the collection's key.
        /// </summary>
        public Guid ID
        {
            [DebuggerStepThrough]
            get { return new Guid(_datarow.PKID); }
        }

        public string MulticastServerAddress
        {
            [DebuggerStepThrough]
            get { return _datarow.MulticastServerAddress; }
            [DebuggerStepThrough]
            set { _datarow.MulticastServerAddress = value; }
        }

        public bool ShutdownOnStorageFailure
        {
            [DebuggerStepThrough]
            get { return _datarow.ShutdownOnStorageFailure; }
            [DebuggerStepThrough]
            set { _datarow.ShutdownOnStorageFailure = value; }
        }

        public bool PublicAccessEnabled
        {
            [DebuggerStepThrough]
            get { return _datarow.PublicAccessEnabled; }
            [DebuggerStepThrough]
            set { _datarow.PublicAccessEnabled = value; }
        }

        public string PublicWebserverHostName
        {
            [DebuggerStepThrough]
            get { return _datarow.PublicWebServerHostname; }
            [DebuggerStepThrough]
            set { _datarow.PublicWebServerHostname = value; }
        }

        public int PublicWebserverPort
        {
            [DebuggerStepThrough]
            get { return _datarow.PublicWebServerPort; }
            [DebuggerStepThrough]
            set { _datarow.PublicWebServerPort = value; }
        }

        /// <summary>
        /// Named by the host of the service that it configures.
        /// </summary>
        string IConfigurationItem.Name
        {
            // Looks up the service with the same ID, which may reload that table; if none is found
            // the lookup gives null and reading HostName throws NullReferenceException.
            get { return _configurationManager.RecordingServerServices[ID].HostName; }
        }
    }

    public class RecordingServerServiceConfigurableCollection : IEnumerable<RecordingServerServiceConfigurable>
    {
        private ConfigurationManager configurationManager;
        private RollbackDictionary<Guid, RecordingServerServiceConfigurable> dictionary;

        public RecordingServerServiceConfigurableCollection(ConfigurationManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            configurationManager = manager;

            dictionary = new RollbackDictionary<Guid, RecordingServerServiceConfigurable>(configurationManager, this);

            ConfigurationDataSet.RecordingServerServiceConfigurableDataTable dataTable = configurationManager.Dataset.RecordingServerServiceConfigurable;

            configurationManager.EnsureTableDataLoaded(dataTable);

            foreach (ConfigurationDataSet.RecordingServerServiceConfigurableRow row in dataTable)
            {
                RecordingServerServiceConfigurable item = new RecordingServerServiceConfigurable(configurationManager, row);
                // Add throws ArgumentException if two rows parse to the same ID.
                dictionary.Add(item.ID, item);
            }
        }

        public RecordingServerServiceConfigurable this[Guid id]
        {
            get
            {
                RecordingServerServiceConfigurable item;
                if (dictionary.TryGetValue(id, out item))
                {
                    return item;
                }
                // A miss triggers a full table reload, so each lookup of an unknown id goes back
                // to the data loader.
                Refresh();
                if (dictionary.TryGetValue(id, out item))
                {
                    return item;
                }
                return null;
            }
        }

        public void Remove(Guid id)
        {
            // The indexer may reload the table first; an id still unknown after that is silently
            // ignored.
            RecordingServerServiceConfigurable item = this[id];
            if (item == null)
            {
                return;
            }
            dictionary.Remove(id);
            item.DataRow.Delete();
        }

        private void Refresh()
        {
            ConfigurationDataSet.RecordingServerServiceConfigurableDataTable dataTable =
                configurationManager.Dataset.RecordingServerServiceConfigurable;

            // Loads only this table, by name; the loaded set is disposed when the block ends,
            // after its rows are merged in.
            using (ConfigurationDataSet loadedData =
                configurationManager.dataLoader.GetConfigurationDataSetTables(new string[] { dataTable.TableName }))
            {
                // Event handling is off and the table is in load mode only while rows are merged;
                // both are restored after AcceptChanges.
                configurationManager.DisableEventHandling = true;
                dataTable.BeginLoadData();

                foreach (ConfigurationDataSet.RecordingServerServiceConfigurableRow row in loadedData.RecordingServerServiceConfigurable)
                {
                    Guid id = new Guid(row.PKID);
                    // A known id has its existing row overwritten in place through ItemArray, so
                    // the wrapper object stays the same and any local edits to that row are
                    // replaced by the loaded values.
                    if (dictionary.ContainsKey(id))
                    {
                        ((ConfigurationDataSet.RecordingServerServiceConfigurableRow)this[id].DataRow).ItemArray = row.ItemArray;
                    }
                    else
                    {
                        dataTable.ImportRow(row);
                        // ImportRow adds a copy, so the copy in this table is fetched by PKID and
                        // wrapped instead of the loaded row.
                        ConfigurationDataSet.RecordingServerServiceConfigurableRow newRow = dataTable.FindByPKID(row.PKID);
                        var newConfig = new RecordingServerServiceConfigurable(configurationManager, newRow);
                        dictionary.Add(newConfig.ID, newConfig);
                    }
                }

                // AcceptChanges makes the current values of every row in this table the new
                // baseline, so the merged values are not pending edits; other pending changes in
                // the table are accepted too.
                dataTable.AcceptChanges();
                dataTable.EndLoadData();
                configurationManager.DisableEventHandling = false;
            }

        }



        #region IEnumerable<RecordingServerServiceConfigurable> Members

        public IEnumerator<RecordingServerServiceConfigurable> GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        #endregion
        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }
        #endregion
    }
}
