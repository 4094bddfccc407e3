using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Information about the most recent drivers loaded for a given recorder. The information
    /// can be used to show the user if the server-plugins are out of sync with the client plugins.
    /// The information is persisted in the ConfigurationManager.Dataset, so all potential hardware drivers
    /// visible to the client is stored here, including drivers from other recording servers.
    /// </summary>
    public class RecorderHardwareDrivers : System.Collections.DictionaryBase
    {
        private ConfigurationDataSet.HardwareDriverRecorderDataTable _table;
        private ConfigurationManager _configurationManager;
        private Recorder _recorder;

        /// <summary>
        /// Constructor for internal use
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="recorder"></param>
        public RecorderHardwareDrivers(ConfigurationManager manager, Recorder recorder)
        {
            _configurationManager = manager;
            _recorder = recorder;
            _table = _configurationManager.Dataset.HardwareDriverRecorder;
            // Select filters the whole shared table by recorder, because rows from other recording
            // servers live in the same table.
            string sWhere = string.Format("IDRecorder='{0}'", _recorder.ID);
            // Select skips rows in the Deleted state; a repeated driver ID for one recorder throws
            // in Add.
            foreach (DataRow row in _configurationManager.Dataset.HardwareDriverRecorder.Select(sWhere))
            {
                ConfigurationDataSet.HardwareDriverRecorderRow theRow = (ConfigurationDataSet.HardwareDriverRecorderRow)row;
                Add(theRow);
            }
        }

        /// <summary>
        /// Get instance from ID
        /// </summary>
        /// <param name="IDHardwareDriver">external ID</param>
        /// <returns>object instance</returns>
        public RecorderHardwareDriver this[Guid IDHardwareDriver]
        {
            get
            {
                // An unknown driver ID returns null rather than throwing.
                return (RecorderHardwareDriver)base.Dictionary[IDHardwareDriver];
            }
        }

        /// <summary>
        /// Container of only sorted key items
        /// </summary>
        public System.Collections.ICollection Keys
        {
            get
            {
                return Dictionary.Keys;
            }
        }

        /// <summary>
        /// Container of only sorted key items
        /// </summary>
        public System.Collections.ICollection Values
        {
            get
            {
                return Dictionary.Values;
            }
        }

        /// <summary>
        /// Add object from a datarow object
        /// </summary>
        /// <param name="row">Datarow object</param>
        /// <returns>new instance</returns>
        public RecorderHardwareDriver Add(ConfigurationDataSet.HardwareDriverRecorderRow row)
        {
            RecorderHardwareDriver MD = new RecorderHardwareDriver(_configurationManager, row);
            // Keyed by driver ID alone, so each driver can appear only once per recorder
            // collection.
            Dictionary.Add(MD.IDHardwareDriver, MD);
            return MD;
        }

       /// <summary>
        /// Add recorder record
        /// </summary>
        /// <param name="IDHardwareDriver">driver ID</param>
        /// <param name="IDRecorder">recorder ID</param>
        /// <param name="className">driver classname</param>
        /// <param name="assemblyFile">driver assembly filename</param>
        /// <param name="definition">driver definition</param>
        /// <returns>object instance</returns>
        public RecorderHardwareDriver Add(Guid IDHardwareDriver, Guid IDRecorder, string className, string assemblyFile, string definition)
        {
            RecorderHardwareDriver MD = new RecorderHardwareDriver(_configurationManager, 
                _table.AddHardwareDriverRecorderRow(System.DateTime.UtcNow, IDHardwareDriver.ToString(), IDRecorder.ToString(), className, assemblyFile, definition));
            Dictionary.Add(MD.IDHardwareDriver, MD);
            return MD;
        }

        /// <summary>
        /// Determine if object is in the list
        /// </summary>
        /// <param name="IDHardwareDriver">ID</param>
        /// <returns>true if in the list</returns>
        public bool Contains(Guid IDHardwareDriver)
        {
            return Dictionary.Contains(IDHardwareDriver);
        }

        /// <summary>
        /// Remove from the list and delete from table
        /// </summary>
        /// <param name="IDHardwareDriver">Internal ID</param>
        public void Remove(Guid IDHardwareDriver)
        {
            if (this[IDHardwareDriver] == null)
            {
                return;
            }
            ConfigurationDataSet.HardwareDriverRecorderRow row = this[IDHardwareDriver].DataRow;
            // The row is taken before the entry is removed from the dictionary, because after that
            // this[ID] returns null.
            Dictionary.Remove(IDHardwareDriver);
            // Delete only marks the row; it is removed from the table on AcceptChanges or when the
            // dataset is saved.
            row.Delete();
        }

        /// <summary>
        /// Clear entire tableaux of sorted key items
        /// </summary>
        public void Clear()
        {
            // The IDs are copied first because Remove changes the dictionary that Values
            // enumerates.
            System.Collections.ArrayList aItems = new System.Collections.ArrayList();
            foreach (RecorderHardwareDriver MD in Values)
            {
                aItems.Add(MD.IDHardwareDriver);
            }
            foreach (Guid IDHardwareDriver in aItems)
            {
                Remove(IDHardwareDriver);
            }
        }
    }
}
