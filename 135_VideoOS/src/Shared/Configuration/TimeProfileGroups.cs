using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Describes and contains collections to access one TimeProfile group.
    /// </summary>
    public class TimeProfileGroups : GroupsBase
    {
        /// <summary>
        /// Create a new instance of TimeProfileGroups class
        /// </summary>
        public TimeProfileGroups(ConfigurationManager manager) 
            : base(manager, manager.Dataset.TimeProfileGroups)
        {
        }

        /// <summary>
        /// Implementation of abstract partial class method
        /// </summary>
        /// <param name="manager">Holder of data</param>
        /// <param name="row">datarow to use as configuration</param>
        /// <returns>IConfigurationItem instance</returns>
        protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
        {
            // The row is cast to TimeProfileGroupsRow; the as cast yields null when the row is of
            // another type.
            return new TimeProfileGroup(manager, row as ConfigurationDataSet.TimeProfileGroupsRow);
        }

        /// <summary>
        /// Create a new time profile group with speciifed parameters.
        /// </summary>
        /// <param name="builtIn">should always be false, used to distinguish between system internal, hidden, time profiles and regular, time profiles.</param>
        /// <param name="autoInsertNew">should always be false, used to auto include new time profiles, normally false.</param>
        /// <param name="isUserControlled">should always be false, used to indicate user controlled profiles that can arbitrary insert/remove user time profiles in time profile list.</param>
        public TimeProfileGroup Add(Guid ID, string name, TimeProfileGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
        {
            // A null parent stores a null parent ID, which makes the new group a top-level group.
            string parentId = parent == null ? null : parent.ID.ToString();
            // The row is added to the dataset before the dictionary; if Dictionary.Add throws on a
            // duplicate ID, the row stays in the dataset.
            TimeProfileGroup newGroup = new TimeProfileGroup(_manager, _manager.Dataset.TimeProfileGroups.AddTimeProfileGroupsRow(DateTime.UtcNow, ID.ToString(), parentId,
                name, description, builtIn, autoInsertNew, isUserControlled));
            Dictionary.Add(newGroup.ID, newGroup);
            return newGroup;
        }

        /// <summary>
        /// Access specified time profile group.
        /// </summary>
        /// <returns>null is returned if no time profile with specified ID is found.</returns>
        public TimeProfileGroup this[Guid ID]
        {
            get { return base[ID] as TimeProfileGroup; }
        }
    
    }

    /// <summary>
    /// Configuration for TimeProfile group members
    /// </summary>
    public class TimeProfileGroupMembers : GroupMembersBase
    {
        /// <summary>
        /// Create a new instance of TimeProfileGroupMembers class
        /// </summary>
        /// <param name="manager">ConfigurationManager instance of the current configuration.</param>
        /// <param name="group">TimeProfileGroup instance for the specific time profile group.</param>
        public TimeProfileGroupMembers(ConfigurationManager manager, IConfigurationGroup group)
            : base(group, manager.TimeProfiles, manager.Dataset.TimeProfileGroupMembers, "IDTimeProfileGroup", "IDTimeProfile")
        {

        }
    }
}
