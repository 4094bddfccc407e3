using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// A collection of recorder groups backed by the RecorderGroups table of the configuration
    /// dataset. It inherits lookup and removal from GroupsBase.
    /// </summary>
    public class RecorderGroups : GroupsBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">ConfigurationMananger</param>
        public RecorderGroups(ConfigurationManager manager) :
            base(manager, manager.Dataset.RecorderGroups)
        {
        }

        /// <summary>
        /// Gets a specific instance of <see cref="RecorderGroup"/>
        /// </summary>
        /// <param name="manager">Configuration Manager</param>
        /// <param name="row">Data Row</param>
        /// <returns>RecorderGroup</returns>
        protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
        {
            // The cast yields null if the row is not a RecorderGroupsRow, so a row from another
            // table produces a group with no data row rather than an exception here.
            return new RecorderGroup(manager, row as ConfigurationDataSet.RecorderGroupsRow);
        }

        /// <summary>
        /// Add a new group
        /// </summary>
        /// <param name="ID">GroupID</param>
        /// <param name="name">Group name</param>
        /// <param name="parent">Parent</param>
        /// <param name="description">Description</param>
        /// <param name="builtIn">Is this a build in group?</param>
        /// <param name="autoInsertNew">Should new instances of <see cref="Recorder"/> automatically be added into the group?</param>
        /// <param name="isUserControlled">Is this group controlled by 3rd party software integration only or also by users.</param>
        /// <returns>RecorderGroup</returns>
        public RecorderGroup Add(System.Guid ID, string name, RecorderGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
        {
            // A root group is stored with a null parent ID; any other group stores the parent's ID
            // as a string.
            string parentID = (parent == null) ? (null) : (parent.ID.ToString());

            // The row is added to the dataset before the dictionary entry, so if the dictionary
            // add throws on a duplicate ID the new row is still left in the table.
            RecorderGroup group = new RecorderGroup(_manager, 
                _manager.Dataset.RecorderGroups.AddRecorderGroupsRow(System.DateTime.UtcNow, ID.ToString(), parentID, name, description, builtIn, autoInsertNew, isUserControlled));
            // Dictionary.Add throws if a group with the same ID is already in this collection.
            Dictionary.Add(group.ID, group);
            return group;
        }

        /// <summary>
        /// Returns RecorderGroup with this particular Id. If ID not found returns null
        /// </summary>
        public RecorderGroup this[System.Guid ID]
        {
            // Returns null both when the ID is unknown and when the stored item is not a
            // RecorderGroup.
            get { return base[ID] as RecorderGroup; }
        }
    }
}
