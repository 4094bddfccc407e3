/*
 * Holds recorder rows as Recorder items keyed by GUID. Remove takes out a recorder together with
 * its hardware, data distribution entries and service entries. Refresh reloads existing recorder
 * rows in place from the data loader.
 */
using System;
using System.Collections;
using System.Data;
using VideoOS.Common.Integration.Configuration;


namespace VideoOS.Common.Integration.Configuration
{
    public class Recorders : CollectionBase
    {
        public Recorders(ConfigurationManager manager) : base(manager, manager.Dataset.Recorders) { }

        public Recorder this[Guid id]
        {
            get
            {
                return base[id] as Recorder;
            }
        }

        protected override IConfigurationItem GetInstance(DataRow row)
        {
            return new Recorder(_configurationManager, row as ConfigurationDataSet.RecordersRow);
        }

        /// <summary>
        /// Dependent entries are removed before base.Remove while the recorder can still be
        /// reached, and both service collections are keyed by MasterServiceId.
        /// </summary>
        public override void Remove(Guid id)
        {
            Recorder r = this[id];
            r.Hardware.Clear(); // repeater requires manual clear all
            _configurationManager.DeviceDataDistributionEntries.RemoveByRecorder(r);
            _configurationManager.RecordingServerServices.Remove(r.MasterServiceId);
            _configurationManager.RecordingServerServiceConfigurable.Remove(r.MasterServiceId); // the same id
            base.Remove(id);
        }

        public void Refresh()
        {
            // The temporary dataset holds a fresh copy of only this table and is disposed once the
            // values are copied.
            using (ConfigurationDataSet ds = _configurationManager.dataLoader.GetConfigurationDataSetTables(new string[] { _table.TableName }))
            {
                _configurationManager.DisableEventHandling = true;
                foreach (ConfigurationDataSet.RecordersRow row in ds.Recorders.Rows)
                {
                    // Only rows whose ID parses and is already in the collection are copied;
                    // nothing is added or removed.
                    if (Guid.TryParse(row.IDRecorder, out Guid recorderId) && Contains(recorderId))
                    {
                        ConfigurationDataSet.RecordersRow origRow = (ConfigurationDataSet.RecordersRow)this[recorderId].DataRow;
                        origRow.Table.BeginLoadData();
                        // Copying ItemArray overwrites every column of the existing row, and
                        // AcceptChanges then marks it unchanged so the reloaded values do not
                        // count as pending edits.
                        origRow.ItemArray = row.ItemArray;
                        origRow.AcceptChanges();
                        origRow.Table.EndLoadData();
                    }
                }

                _configurationManager.DisableEventHandling = false;
            }
        }
    }
}
