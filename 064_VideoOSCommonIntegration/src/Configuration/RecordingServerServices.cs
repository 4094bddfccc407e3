using System;
using System.Data;
using Calbevia.UtilityLibrary;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Represents the Services hosted on RecordingServer.
    /// </summary>
    public class RecordingServerServices : CollectionBase
    {
        /// <summary>
        /// Initializes a new instance of the RecordingServerServices class
        /// </summary>
        /// <param name="manager">The ConfigurationManager</param>
        public RecordingServerServices(ConfigurationManager manager)
            : base(manager, manager.Dataset.RecordingServerService)
        {
        }

        /// <summary>
        /// Gets configurable Recording Server service specified by the ID.
        /// If the service is not found in the local cache, the service 
        /// is refreshed from server and retrieve from there.
        /// </summary>
        /// <param name="id">The ID of the service.</param>
        public RecordingServerService this[Guid id]
        {
            // If the id is missing or has the wrong type, the whole table is reloaded once; the
            // result is still null if the id is not found after that.
            get
            {
                if (!(base[id] is RecordingServerService))
                {
                    Refresh();
                }
                return base[id] as RecordingServerService;
            }
        }

        private void Refresh()
        {

            using (
                    ConfigurationDataSet loadedData =
                        _configurationManager.dataLoader.GetConfigurationDataSetTables(new string[]
                                                                                    {
                                                                                        _table.TableName
                                                                                    }))
            {

                // Event handling is turned off so the reload is not seen as a user edit; it stays
                // off if the load throws.
                _configurationManager.DisableEventHandling = true;
                _table.BeginLoadData();

                foreach (ConfigurationDataSet.RecordingServerServiceRow row in loadedData.RecordingServerService)
                {
                    Guid id = new Guid(row.pkid);
                    // Existing rows are updated in place so the cached items stay valid; new rows
                    // are imported and then looked up to get the table's own copy.
                    if (Contains(id))
                    {
                        ((ConfigurationDataSet.RecordingServerServiceRow)this[id].DataRow).ItemArray =
                            row.ItemArray;
                    }
                    else
                    {
                        _table.ImportRow(row);
                        ConfigurationDataSet.RecordingServerServiceRow newRow =
                            ((ConfigurationDataSet.RecordingServerServiceDataTable)_table).FindBypkid(row.pkid);
                        AddInternal(newRow);
                    }
                }

                // AcceptChanges commits every pending edit in this table, not just the reloaded
                // rows.
                _table.AcceptChanges();
                _table.EndLoadData();
                _configurationManager.DisableEventHandling = false;
            }
        }

        protected override IConfigurationItem GetInstance(DataRow row)
        {
            return new RecordingServerService(_configurationManager, row as ConfigurationDataSet.RecordingServerServiceRow);
        }
    }
}
