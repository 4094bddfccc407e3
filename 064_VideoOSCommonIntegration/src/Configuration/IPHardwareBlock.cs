/*
 * Wraps hardware block rows of the configuration dataset and indexes them by pkid in a
 * rollback-aware dictionary. The collection constructor first has the manager ensure the table's
 * data is loaded, then wraps each row in it. RemoveByHardware picks the blocks whose parsed
 * hardware id matches and passes each to Remove, which drops the entry and deletes its row;
 * enumeration yields the dictionary's values.
 */
using Calbevia.UtilityLibrary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.Common.Integration.Configuration
{

    public class IPHardwareBlock : IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.HardwareBlockRow _datarow;

        public IPHardwareBlock(ConfigurationManager configurationManager, ConfigurationDataSet.HardwareBlockRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        public Int32 Id { [DebuggerStepThrough] get { return _datarow.pkid; } }
        public Guid HardwareId { [DebuggerStepThrough] get { return new Guid(_datarow.hardware_id); } }
        public DateTime Expires { [DebuggerStepThrough] get { return _datarow.expires; } }
        public DataRow DataRow
        {
            get { return _datarow; }
        }
    }

    public class IPHardwareBlockCollection : IEnumerable<IPHardwareBlock>
    {
        private ConfigurationManager configurationManager;
        private RollbackDictionary<Int32, IPHardwareBlock> dictionary;

        public IPHardwareBlockCollection(ConfigurationManager configurationManager)
        {
            if (configurationManager == null)
            {
                throw new ArgumentNullException("configurationManager");
            }
            this.configurationManager = configurationManager;

            dictionary = new RollbackDictionary<Int32, IPHardwareBlock>(this.configurationManager, this);

            ConfigurationDataSet.HardwareBlockDataTable dataTable = configurationManager.Dataset.HardwareBlock;

            this.configurationManager.EnsureTableDataLoaded(dataTable);

            foreach (ConfigurationDataSet.HardwareBlockRow row in dataTable)
            {
                IPHardwareBlock item = new IPHardwareBlock(this.configurationManager, row);
                // Add throws ArgumentException if two rows share a pkid.
                dictionary.Add(row.pkid, item);
            }
        }

        public void RemoveByHardware(IPHardware hardware)
        {
            if (hardware == null)
            {
                throw new ArgumentNullException("hardware");
            }
            // ToArray snapshots the matches because Remove changes the dictionary this query
            // enumerates.
            foreach (IPHardwareBlock o in this.Where(b => (b.HardwareId == hardware.ID)).ToArray())
            {
                Remove(o);
            }
        }

        public void Remove(IPHardwareBlock item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // The entry goes first because Id reads the row, which cannot be read once deleted;
            // the dictionary's Remove throws KeyNotFoundException for an id not present, such as
            // an item removed twice.
            dictionary.Remove(item.Id);
            item.DataRow.Delete();
        }

        #region IEnumerable<IPHardwareBlock> Members

        public IEnumerator<IPHardwareBlock> GetEnumerator()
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
