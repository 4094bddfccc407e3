using System;
using System.Xml;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Factory that creates the rule action "Save image attachments without metadata"
    /// </summary>
    [RuleActionFactory("VideoOS.SaveImageAttachments", "CFC84C2A-46BC-4343-B3B7-E533E45BDDB2", ActionTargetType.Device)]
    internal sealed class SaveImageAttachmentsRuleActionFactory : RuleActionFactoryBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance the <see cref="SaveImageAttachmentsRuleActionFactory"/> class.
        /// </summary>
        /// <param name="ruleActionDataProvider">The rule action data provider.</param>
        public SaveImageAttachmentsRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Creates a rule action
        /// </summary>
        /// <param name="subRule">The sub rule that the rule action was added to.</param>
        /// <param name="actionNode">The xml node representing the serialized rule action.</param>
        /// <returns>The rule action.</returns>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // The action keeps the delay from its serialized XML, and the rule engine is passed
            // along for logging and base behaviour.
            TimeSpan delay = ParseDelay(actionNode);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            
            return new SaveImageAttachmentsRuleAction(ruleEngine, delay);
        }
        #endregion
    }
}
