using System.Xml.Serialization;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Used to manage the membership of PatrollingProfiles in a <see cref="IConfigurationGroup"/>
    /// </summary>
    public class PatrollingProfileGroupMembers : GroupMembersBase
    {
        /// <summary>
        /// Constructor - instance class of this type only accessible through configurationGroups
        /// </summary>
        public PatrollingProfileGroupMembers(ConfigurationManager manager, IConfigurationGroup group) :
            base(group, manager.PatrollingProfiles, manager.Dataset.PatrollingProfileGroupMembers, "IDPatrollingProfileGroup", "IDPatrollingProfile")
        {
        }
    }
}
