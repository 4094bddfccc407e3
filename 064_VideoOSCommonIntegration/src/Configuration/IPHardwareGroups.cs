using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Represents a collection of <see cref="IPHardwareGroup"/>s.
    /// </summary>
    public class IPHardwareGroups : GroupsBase
    {
        /// <summary>
        /// Create a IPHardwareGroups collection object.
        /// </summary>
        /// <param name="manager">Manager object associated with this <see cref="IPHardwareGroups"/> collection</param>
        public IPHardwareGroups(ConfigurationManager manager)
            : base(manager, manager.Dataset.HardwareGroups)
        {
        }

        /// <summary>
        /// Get an instance of an IConfigurationItem object.
        /// Called by the internal mechanism of the base class.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
        {
            return new IPHardwareGroup(manager, row as ConfigurationDataSet.HardwareGroupsRow);
        }

        /// <summary>
        /// Add an IP hardware groups
        /// </summary>
        /// <param name="ID">ID of the group</param>
        /// <param name="name">Name of the group</param>
        /// <param name="parent">The parent of this group. Null if this group is a UserDefined group.</param>
        /// <param name="description">Description of the group</param>
        /// <param name="builtIn">Tells if the group is built in or not.</param>
        /// <param name="autoInsertNew">AutoInsertNew mark</param>
        /// <param name="isUserControlled">Is user controlled</param>
        /// <returns></returns>
        public IPHardwareGroup Add(Guid ID, string name, IPHardwareGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
        {
            // A null parent stores a null parent ID, which marks the group as a top-level
            // user-defined group.
            string parentRow = parent == null ? null : parent.ID.ToString();
            // The row is stamped with the current UTC time and the Guid is stored as its string
            // form, so lookups elsewhere must compare strings in the same format.
            IPHardwareGroup result = new IPHardwareGroup(_manager, _manager.Dataset.HardwareGroups.AddHardwareGroupsRow(System.DateTime.UtcNow, ID.ToString(), parentRow,
                                                                                                                         name, description, builtIn, autoInsertNew, isUserControlled));
            // Dictionary.Add throws on a duplicate ID, but the data row has already been added by
            // then, so a duplicate leaves a row in the table with no matching entry in the
            // collection.
            this.Dictionary.Add(result.ID, result);
            return result;
        }

        /// <summary>
        /// Return the other-class object that corresponds to the ID that represents this object-class.
        /// </summary>
        public new IPHardwareGroup this[Guid ID]
        {
            get
            {
                // The "as" cast returns null both when the ID is unknown to the base and when the
                // stored item is not an IPHardwareGroup.
                return base[ID] as IPHardwareGroup;
            }
        }
    }
}
