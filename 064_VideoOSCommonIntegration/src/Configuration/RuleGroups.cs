using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Container object of RuleGroup objects. Can be accessed from
    /// ConfigurationManager.RuleGroups.
    /// </summary>
    public class RuleGroups : GroupsBase
    {
        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        public RuleGroups(ConfigurationManager manager)
            : base(manager, manager.Dataset.RuleGroups)
        {
        }

        /// <summary>
        /// Used by base class
        /// </summary>
        /// <param name="manager">Configuration manager</param>
        /// <param name="row">data row</param>
        /// <returns>group instance</returns>
        protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
        {
            // With the "as" cast, a row of another type reaches the constructor as null instead of
            // throwing.
            return new RuleGroup(manager, row as ConfigurationDataSet.RuleGroupsRow);
        }

        /// <summary>
        /// Add rule group with given information
        /// </summary>
        /// <param name="ID">groupid</param>
        /// <param name="name">group name</param>
        /// <param name="parent">parent group</param>
        /// <param name="description">description</param>
        /// <param name="builtIn">true if built-in</param>
        /// <param name="autoInsertNew">true for auto insert</param>
        /// <param name="isUserControlled">true if user controlled</param>
        /// <returns>group instance</returns>
        public RuleGroup Add(Guid ID, string name, RuleGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
        {
            // A null parent gives a null parent ID, which makes the new group a root.
            string ParentIDString = parent == null ? null : parent.ID.ToString();
            RuleGroup group = new RuleGroup(_manager,
                _manager.Dataset.RuleGroups.AddRuleGroupsRow(
                    System.DateTime.UtcNow, ID.ToString(), ParentIDString, name,
                    description, builtIn, autoInsertNew, isUserControlled));
            // If the ID is already in the dictionary, this throws after the dataset row has been
            // added.
            base.Dictionary.Add(group.ID, group);
            return group;
        }

        /// <summary>
        /// Get a specific instance by ID
        /// </summary>
        public new RuleGroup this[Guid ID]
        {
            get
            {
                // Returns null both for an unknown ID and for an entry that is not a RuleGroup.
                return base[ID] as RuleGroup;
            }
        }

    }
}
