/*
 * Binds recorder group membership to the manager's recorder collection and its recorder group
 * member table, linking rows through the IDRecorderGroup and IDRecorder columns.
 */
namespace VideoOS.Common.Integration.Configuration
{
    public class RecorderGroupMembers : GroupMembersBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">ConfigurationManager</param>
        /// <param name="group">RecorderGroup</param>
        public RecorderGroupMembers(ConfigurationManager manager, IConfigurationGroup group)
            :
            base(group, manager.Recorders, manager.Dataset.RecorderGroupMembers, "IDRecorderGroup", "IDRecorder")
        {
        }
    }
}
