using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Container object of AlertTypeGroup objects. Can be accessed from
    /// EnvironmentManager.Instance.ConfigurationManager.AlertTypeGroups.
    /// </summary>
    public class AlertTypeGroups : GroupsBase
    {
        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        public AlertTypeGroups(ConfigurationManager manager)
            : base(manager, manager.Dataset.AlertTypeGroups)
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
            return new AlertTypeGroup(manager, row as ConfigurationDataSet.AlertTypeGroupsRow);
        }

        /// <summary>
        /// Add alert type group with given information
        /// </summary>
        /// <param name="ID">groupid</param>
        /// <param name="name">group name</param>
        /// <param name="parent">parent group</param>
        /// <param name="description">description</param>
        /// <param name="builtIn">true if built-in</param>
        /// <param name="autoInsertNew">true for auto insert</param>
        /// <param name="isUserControlled">true if user controlled</param>
        /// <returns>group instance</returns>
        public AlertTypeGroup Add(Guid ID, string name, AlertTypeGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
        {
            // A null parent gives a null parent ID, which makes the new group a root.
            string ParentIDString = parent == null ? null : parent.ID.ToString();
            // The row is added to the dataset table first; if the ID already exists as a key,
            // AddAlertTypeGroupsRow throws before the dictionary is touched.
            AlertTypeGroup group = new AlertTypeGroup(_manager,
                _manager.Dataset.AlertTypeGroups.AddAlertTypeGroupsRow(
                    System.DateTime.UtcNow, ID.ToString(), ParentIDString, name,
                    description, builtIn, autoInsertNew, isUserControlled));
            // If the ID is already in the dictionary but not in the table, this throws after the
            // row has been added, leaving the row behind.
            base.Dictionary.Add(group.ID, group);
            return group;
        }

        /// <summary>
        /// Get a specific instance by ID
        /// </summary>
        public new AlertTypeGroup this[Guid ID]
        {
            get
            {
                // Returns null both for an unknown ID and for an entry that is not an
                // AlertTypeGroup.
                return base[ID] as AlertTypeGroup;
            }
        }

    }
}
