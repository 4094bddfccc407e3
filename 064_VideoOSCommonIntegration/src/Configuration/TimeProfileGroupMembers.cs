namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Use this class to manipulate membership in groups.
    /// </summary>
    public class TimeProfileGroupMembers : GroupMembersBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">ConfigurationManager</param>
        /// <param name="group">TimeProfileGroup</param>
        public TimeProfileGroupMembers(ConfigurationManager manager, IConfigurationGroup group)
        :
        base(group, manager.TimeProfiles, manager.Dataset.TimeProfileGroupMembers, "IDTimeProfileGroup", "IDTimeProfile")
        {
        }
    }
}
