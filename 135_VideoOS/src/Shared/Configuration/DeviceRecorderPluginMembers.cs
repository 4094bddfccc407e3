using System;
using System.Collections;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Describes a collection of <see cref="VideoOS.Shared.Configuration.DeviceRecorderPlugin">DeviceRecorderplugins</see>.
    /// </summary>
    public class DeviceRecorderPluginMembers : SortedMembersBase
    {
        /// <summary>
        /// Holds no cached list; every lookup filters the plugin table for this device again.
        /// </summary>
        ConfigurationManager _configurationManager;
        ConfigurationDataSet.RecorderPluginDeviceDataTable _table;
        Device _device;

        /// <summary>
        /// Create a new instance of <see cref="VideoOS.Shared.Configuration.DeviceRecorderPluginMembers"/> object.
        /// </summary>
        public DeviceRecorderPluginMembers(ConfigurationManager manager, Device device)
        {
            _configurationManager = manager;
            _table = _configurationManager.Dataset.RecorderPluginDevice;
            _device = device;
        }

        /// <summary>
        /// A device holding two rows for the same plugin keeps only the first one the view returns.
        /// </summary>
        protected override SortedList BuildDictionary()
        {
            SortedList list = new SortedList();
            DataView view = new DataView(_table);
            // The device Guid is text from Guid.ToString, so it cannot contain a quote that breaks
            // the filter.
            string expression = "IDDevice='" + _device.ID.ToString() + "'";
            view.RowFilter = expression;
            foreach (DataRowView rowView in view)
            {
                ConfigurationDataSet.RecorderPluginDeviceRow row = (ConfigurationDataSet.RecorderPluginDeviceRow) rowView.Row ;
                DeviceRecorderPlugin plugin = new DeviceRecorderPlugin(_configurationManager, row);
                Guid ID = new Guid(row.IDRecorderPlugin);
                if (!list.Contains(ID))
                {
                    list.Add(ID, plugin);
                }
            }
            return list;
        }
        /// <summary>
        /// Gets the recorderplugin that have the specified id.
        /// </summary>
        public DeviceRecorderPlugin this[Guid IDRecorderPlugin]
        {
            get
            {
                // Rebuilds the whole list on every lookup; cache the result when reading in a
                // loop.
                SortedList list = BuildDictionary();
                return (DeviceRecorderPlugin)list[IDRecorderPlugin];
            }
        }

        /// <summary>
        /// Determines whether this instance contains the specified id.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance contains the specified id; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(Guid IDRecorderPlugin)
        {
            SortedList list = BuildDictionary();
            return list.Contains(IDRecorderPlugin);
        }

        /// <summary>
        /// Determines whether this instance contains the specified recorder plugin.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance contains the specified recorder plugin; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(RecorderPlugin recorderPlugin)
        {
            return Contains(recorderPlugin.ID);
        }

        /// <summary>
        /// Add a DeviceRecorderPlugin with the specified guid, description to the collection.
        /// </summary>
        public void Add(Guid IDRecorderPlugin, string activeSettings, string activeUISettings, string definition, bool enabled)
        {
            // Becomes one past the highest existing order, so the new plugin is processed last.
            int maxProcessOrder = 0;
            DataView view = new DataView(_table);
            string expression = "IDDevice='" + _device.ID.ToString() + "'";
            view.RowFilter = expression;
            foreach (DataRowView rowView in view)
            {
                ConfigurationDataSet.RecorderPluginDeviceRow row = (ConfigurationDataSet.RecorderPluginDeviceRow)rowView.Row ;
                // Existing order 0,1,2 stays and the new row takes 3.
                if (row.ProcessOrder >= maxProcessOrder)
                {
                    maxProcessOrder = row.ProcessOrder + 1;
                }
            }
            // No duplicate check; adding the same plugin twice leaves two rows, and
            // BuildDictionary keeps only one of them.
            _table.AddRecorderPluginDeviceRow(DateTime.UtcNow, _device.ID.ToString(), maxProcessOrder, IDRecorderPlugin.ToString(), activeSettings, activeUISettings, definition, enabled);
        }

        /// <summary>
        /// Gets the list of DeviceRecorderPlugin members in the collection, sorted by the name.
        /// </summary>
        public ICollection ValuesByName
        {
            get
            {
                SortedList list = BuildDictionary();
                return Sort(list);
            }
        }

        /// <summary>
        /// Insert the Recorderplugin with the specified processorder value
        /// </summary>
        public void Insert(int ProcessOrder, RecorderPlugin recorderPlugin, string activeSettings, string activeUISettings, string definition, bool enabled)
        {
            DataView view = new DataView(_table);
            string expression = "IDDevice='" + _device.ID.ToString() + "'";
            view.RowFilter = expression;
            foreach (DataRowView rowView in view)
            {
                ConfigurationDataSet.RecorderPluginDeviceRow row = (ConfigurationDataSet.RecorderPluginDeviceRow)rowView.Row ;
                // Rows at or above the slot move up one; inserting at 1 into 0,1,2 gives 0,2,3 and
                // the new row takes 1.
                if (row.ProcessOrder >= ProcessOrder)
                {
                    row.ProcessOrder++;
                }
            }
            _table.AddRecorderPluginDeviceRow(DateTime.UtcNow, _device.ID.ToString(), ProcessOrder, recorderPlugin.ID.ToString(), activeSettings, activeUISettings, definition, enabled);
        }

        /// <summary>
        /// Remove the specified recorderplugin
        /// </summary>
        public void Remove(RecorderPlugin recorderPlugin)
        {
            DataView view = new DataView(_table);
            string expression = "IDDevice='" + _device.ID.ToString() + "'";
            view.RowFilter = expression;
            string IDString = recorderPlugin.ID.ToString();
            foreach (DataRowView rowView in view)
            {
                ConfigurationDataSet.RecorderPluginDeviceRow row = (ConfigurationDataSet.RecorderPluginDeviceRow) rowView.Row ;
                // Only the first matching row is deleted; the return also stops enumeration after
                // the view is changed.
                if (row != null && row.IDRecorderPlugin == IDString)
                {
                    row.Delete();
                    return;
                }
            }
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            DataView view = new DataView(_table);
            string expression = "IDDevice='" + _device.ID.ToString() + "'";
            view.RowFilter = expression;
            if (view.Count > 0)
            {
                // Rows are copied out first because deleting them changes the filtered view during
                // enumeration.
                ArrayList list = new ArrayList();
                foreach (DataRowView rowView in view)
                {
                    list.Add(rowView.Row);
                }
                foreach (DataRow row in list)
                {
                    row.Delete();
                }
            }
        }
    }
}
