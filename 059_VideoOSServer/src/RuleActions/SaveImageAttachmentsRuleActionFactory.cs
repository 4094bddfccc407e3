using VideoOS.Rules.Interfaces;
using VideoOS.Diagnostics.Logging;
using VideoOS.Platform;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// This implements a factory for the "Save Image attachment(s)" rule action.
    /// </summary>
    [RuleActionFactory("VideoOS.SaveImageAttachments",
        "CFC84C2A-46BC-4343-B3B7-E533E45BDDB2", ActionTargetType.Recorder)]
    internal sealed class SaveImageAttachmentsRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SaveImageAttachmentsRuleActionFactory"></see>.
        /// </summary>
        public SaveImageAttachmentsRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }
    }
}
