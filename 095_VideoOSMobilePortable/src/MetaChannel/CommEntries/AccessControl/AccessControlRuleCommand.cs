using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// Access Control rule command
    /// </summary>
    public class AccessControlRuleCommand : AccessControlCommandBase
    {
        /// <summary>
        /// The Access Control Rules Operational Instance Id this command is related to
        /// </summary>
        public Guid AccessControlOperationalInstanceId { get; set; }

        /// <summary>
        /// The guid that defines an actionable command in the Access Control rule
        /// </summary>
        public Guid AccessControlCommandTypeId { get; set; }

        /// <summary>
        /// Order of the execution (only for the UI)
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessControlRuleCommand() : base()
        {
            // set command type to ruleCommand on initialization
            CommandType = AccessControlCommandType.RuleCommand;
        }
    }
}
