/*
 * Builds the log-entry action for VideoOS.CreateLogEntry, which has no device targets.
 * CreateRuleAction requires a sub-rule and a Text parameter. It then passes the recorder, the
 * parent rule's id, the trimmed text and the audit and system logger to LogServerEntryRuleAction.
 */
using System;
using System.Xml;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.ServerLog;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// ActionTargetType.None: the action has no device targets.
    /// </summary>
    [RuleActionFactory("VideoOS.CreateLogEntry", "D16EA127-6D3D-4AFE-88AE-5D6BB0EEDD4B", ActionTargetType.None)]
    internal sealed class LogServerEntryRuleActionFactory : RuleActionFactoryBase
    {
        private readonly ILocalizedLogger _auditAndSystemLogger;

        public LogServerEntryRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider, ILocalizedLogger auditAndSystemLogger) 
            : base(ruleActionDataProvider)
        {
            // Null is rejected at construction, so every action created here receives a logger.
            _auditAndSystemLogger = auditAndSystemLogger 
                                    ?? throw new ArgumentNullException(nameof(auditAndSystemLogger));
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // subRule is dereferenced for ParentRule.ID, so a null is rejected up front with the
            // argument's name, whereas a missing Text node throws RuleConfigurationException
            // instead.
            if (subRule == null)
                throw new ArgumentNullException("subRule");
            var textNode = GetActionParameterByName(actionNode, "Text");
            if (textNode == null)
                throw new RuleConfigurationException("Text parameter for CreateLogEntry action was not found");

            var recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            var ruleEngine = ruleActionDataProvider.RuleEngine;
            return new LogServerEntryRuleAction(ruleEngine, recorder, subRule.ParentRule.ID, textNode.InnerText.Trim(), _auditAndSystemLogger);
        }
    }
}
