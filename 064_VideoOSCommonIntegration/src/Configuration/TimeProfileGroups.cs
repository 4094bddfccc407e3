using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// A collection of Time Profile groups supporting both early and late binding.
    /// It represents all objects stored under a particular element type which, in this
    /// case, is time profile groups.
    /// <para>See also the configuration manager in relation to how to acquire or declare
    /// an instance of this class.</para>
    /// </summary>
    public class TimeProfileGroups : GroupsBase
    {
        /// <summary>
        /// Provide the operator with the possibility to add or remove new Time Profile
        /// groups into the collection.
        /// </summary>
        /// <param name="manager">manager of the configuration.</param>
        public TimeProfileGroups(ConfigurationManager manager) : base(manager, manager.Dataset.TimeProfileGroups)
        {
        }

        /// <summary>
        /// Retrieves pointer to the object with corresponding key.
        /// </summary>
        /// <param name="ID">Identifier of group to find</param>
        public new TimeProfileGroup this[Guid ID]
        {
            get { return base[ID] as TimeProfileGroup; }
        }

        /// <summary>
        /// Adds a group into the collection of time profile groups,
        /// which will cause the new group to be added to the underlying
        /// data-set but will not cause the data-set to be written back into
        /// the runtime database.
        /// </summary>
        /// <param name="ID">Guid of the item to add</param>
        /// <param name="name">Name of the item to add</param>
        /// <param name="parent">Parent of item to add</param>
        /// <param name="description">Description of item to add</param>
        /// <param name="builtIn">Indication if item should be marked as being built-in or not</param>
        /// <param name="autoInsertNew">Indication if new items automatically will be inserted into item</param>
        /// <returns>An instance of type 'TimeProfileGroup'.</returns>
        public TimeProfileGroup Add(Guid ID, string name, TimeProfileGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
        {
            // A null parent gives a null parent ID, which makes the group a root group.
            string parentID = (parent == null) ? null : parent.ID.ToString();
            // The row is created in the shared dataset before the wrapper, so the wrapper can read
            // its values through the row.
            TimeProfileGroup group = new TimeProfileGroup(_manager,
                                                _manager.Dataset.TimeProfileGroups.AddTimeProfileGroupsRow(DateTime.UtcNow,
                                                ID.ToString(), parentID, name, description, builtIn, autoInsertNew,
                                                isUserControlled));
            // Throws when a group with the same ID is already in the collection; the dataset row
            // has been added by then.
            Dictionary.Add(group.ID, group);
            return group;
        }

        /// <summary>
        /// Delivers a pointer to concrete Time profile group type given a 
		/// configuration manager and item row.
        /// </summary>
        /// <param name="manager">Configuration manager</param>
        /// <param name="row">Item row</param>
        /// <returns>Instance of concrete group type</returns>
        protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
        {
            // Lets the base collection build time profile groups from rows without knowing the
            // concrete type.
            return new TimeProfileGroup(manager, row);
        }
    }

    /// <summary>
    /// Concrete time profile group type
    /// </summary>
    public class TimeProfileGroup : GroupBase
    {
        /// <summary>
        /// Column names select this group's own ID and its parent's ID in the row, which forms the
        /// group tree.
        /// </summary>
        public TimeProfileGroup(ConfigurationManager configurationManager, DataRow row)
            : base(configurationManager, row, configurationManager.TimeProfileGroups, "IDTimeProfileGroup", "IDParentTimeProfileGroup")
        {
        }

        protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
        {
            return new TimeProfileGroupMembers(manager, this);
        }

        /// <summary>
        /// Arrays of members are typed as TimeProfile so callers can cast the result to that
        /// element type.
        /// </summary>
        protected override IConfigurationItem[] GetArray(int count)
        {
            return new TimeProfile[count];
        }

        /// <summary>
        /// Arrays of child groups are typed as TimeProfileGroup.
        /// </summary>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            return new TimeProfileGroup[count];
        }

        protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
        {
            return new TimeProfileGroup(manager, row);
        }
    }
}
