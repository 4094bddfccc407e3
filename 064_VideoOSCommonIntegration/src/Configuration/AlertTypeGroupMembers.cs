namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Use this class to manipulate membership in groups.
    /// </summary>
    public class AlertTypeGroupMembers : GroupMembersBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">ConfigurationManager</param>
        /// <param name="group">AlertTypeGroup</param>
        public AlertTypeGroupMembers(ConfigurationManager manager, IConfigurationGroup group)
            :
            base(group, manager.AlertTypes, manager.Dataset.AlertTypeGroupMembers, "IDAlertTypeGroup", "IDAlertType")
        {
        }
    }
}
