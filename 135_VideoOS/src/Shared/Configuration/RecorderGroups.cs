using System;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Recorder groups kept in the base dictionary, keyed by group Guid.
    /// </summary>
    public class RecorderGroups : GroupsBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="VideoOS.Shared.Configuration.RecorderGroups"/>.
        /// </summary>
        public RecorderGroups(ConfigurationManager manager)
            : base(manager, manager.Dataset.RecorderGroups)
        {
        }

        protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
        {
            return new RecorderGroup(manager, row as ConfigurationDataSet.RecorderGroupsRow);
        }

        /// <summary>
        /// Creates a new RecorderGroup with the specified id and name, and with the specified parent, and adds it to the collection.
        /// </summary>
        /// <param name="ID">The id of the recorder group.</param>
        /// <param name="name">The name of the recorder group.</param>
        /// <param name="parent">The parent of the recorder group, or null for no/root parent.</param>
        /// <param name="description">The description of the recorder group.</param>
        /// <param name="builtIn">Set to true, if the recorder group is always present and cannot be removed.</param>
        /// <param name="autoInsertNew">Set to true, if new recorders/cameras should automatically be added to this recorder group.</param>
        /// <returns>The newly created recorder group.</returns>
        public RecorderGroup Add(Guid ID, string name, RecorderGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
        {
            // A null parent stores a null parent id, which places the group at the root.
            string parentID = parent == null ? null : parent.ID.ToString();
            RecorderGroup rg = new RecorderGroup(_manager, _manager.Dataset.RecorderGroups.AddRecorderGroupsRow(DateTime.UtcNow, ID.ToString(), parentID, name, description, builtIn, autoInsertNew, isUserControlled));
            // Dictionary.Add throws on a duplicate id after the row is already in the table.
            Dictionary.Add(rg.ID, rg);
            return rg;
        }

        /// <summary>
        /// Returns the recorder group with the specified id, if any
        /// </summary>
        public RecorderGroup this[Guid ID]
        {
            // Returns null both for unknown ids and for entries that are not RecorderGroups.
            get { return base[ID] as RecorderGroup; }
        }
    }
}
