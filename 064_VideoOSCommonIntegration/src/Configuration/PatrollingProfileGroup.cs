/*
 * Fits patrolling-profile groups into the shared GroupBase logic. The constructor passes the
 * manager's PatrollingProfileGroups collection and the names of the row's ID and parent-ID
 * columns, and the overrides supply the concrete members, item-array and group types.
 */
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Instance of a patrolling profile group
    /// </summary>
    public class PatrollingProfileGroup : GroupBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingProfileGroup"/> class.
        /// </summary>
        /// <param name="configurationManager"></param>
        /// <param name="row"></param>
        public PatrollingProfileGroup(ConfigurationManager configurationManager, DataRow row)
            : base(configurationManager, row, configurationManager.PatrollingProfileGroups, "IDPatrollingProfileGroup", "IDParentPatrollingProfileGroup")
        {
        }

        /// <summary>
        /// Each call creates a new members object bound to this group.
        /// </summary>
        protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
        {
            return new PatrollingProfileGroupMembers(manager, this);
        }

        /// <summary>
        /// The array's runtime type is PatrollingProfile[], so storing any other IConfigurationItem
        /// in it throws an ArrayTypeMismatchException.
        /// </summary>
        protected override IConfigurationItem[] GetArray(int count)
        {
            return new PatrollingProfile[count];
        }

        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            return new PatrollingProfileGroup[count];
        }

        /// <summary>
        /// Child groups built from rows are again PatrollingProfileGroup instances sharing the same
        /// manager.
        /// </summary>
        protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
        {
            return new PatrollingProfileGroup(manager, row);
        }
    }
}
