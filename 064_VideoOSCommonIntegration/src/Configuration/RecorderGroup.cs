using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// RecorderGroup is a group that contains recorders of the same type. It is
    /// configured in the ConfigurationManager.RecorderGroups dataset.
    /// </summary>
    public class RecorderGroup : GroupBase
    {
        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        public RecorderGroup(ConfigurationManager configurationManager, DataRow row) : base(configurationManager, row, configurationManager.RecorderGroups, "IDRecorderGroup", "IDParentRecorderGroup")
        {
        }

        /// <summary>
        /// Get the member-collection object for this instance
        /// </summary>
        /// <param name="manager">Configuration manager</param>
        /// <returns>group members</returns>
        protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
        {
            // Each group gets its own member collection bound to this manager and this group, so
            // members are looked up relative to this group's row.
            return new RecorderGroupMembers(manager, this);
        }

        /// <summary>
        /// Get the array of members objects for this instance
        /// </summary>
        /// <param name="count">member count</param>
        /// <returns>array of member instances</returns>
        protected override IConfigurationItem[] GetArray(int count)
        {
            // The array is typed as Recorder, so only Recorder instances can be stored in it even
            // though the return type is the wider IConfigurationItem[].
            return new Recorder[count];
        }

        /// <summary>
        /// Get the array of group instances
        /// </summary>
        /// <param name="count">group count</param>
        /// <returns>array of group instances</returns>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            // The array is typed as RecorderGroup, so only recorder groups can be stored in it;
            // placing another group type there throws ArrayTypeMismatchException.
            return new RecorderGroup[count];
        }

        /// <summary>
        /// Get a group instance for a specific item
        /// </summary>
        /// <param name="manager">Configuration manager</param>
        /// <param name="row">data row</param>
        /// <returns>group instance</returns>
        protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
        {
            // Child groups are built as RecorderGroup too, so a group hierarchy stays one type
            // from root to leaves.
            return new RecorderGroup(manager, row);
        }
    }
}
