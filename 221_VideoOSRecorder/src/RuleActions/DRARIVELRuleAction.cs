/*
 * Builds and runs the rule action registered as VideoOS.DRARIVELAction. The factory reads the
 * DrarivelId, DrarivelName and delay settings from the action's XML and passes them, with the rule
 * engine, to a DRARIVELRuleAction. When a non-global event fires, Execute sends the stored id and
 * name, each DRARIVEL target's items and the event to the recorder's communication manager, with
 * one call per target.
 */
using System;
using System.Xml;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// This action is registered as VideoOS.DRARIVELAction. Its targets are items taken from the "Items"
    /// and "ItemGroups" parameters.
    /// </summary>
    [RuleActionFactory("VideoOS.DRARIVELAction", "D2553916-3170-466C-9CB4-5EE25366C2B2", ActionTargetType.DRARIVEL, "Items", "ItemGroups")]
    internal sealed class DRARIVELRuleActionFactory : RuleActionFactoryBase
    {
        public DRARIVELRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }

        #region RuleActionFactoryBase implementation

        /// <summary>
        /// Both DrarivelId and DrarivelName are required. If DrarivelId is present but is not a Guid, the Guid
        /// constructor below throws a FormatException rather than a RuleConfigurationException.
        /// </summary>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Both lookups must succeed before anything is built; a missing parameter stops rule
            // creation with a RuleConfigurationException that names it.
            XmlNode actionIdNode = GetActionParameterByName(actionNode, "DrarivelId");
            if (actionIdNode == null)
                throw new RuleConfigurationException("DrarivelId parameter for DRARIVELRuleAction action was not found");

            XmlNode actionNameNode = GetActionParameterByName(actionNode, "DrarivelName");
            if (actionNameNode == null)
                throw new RuleConfigurationException("DrarivelName parameter for DRARIVELRuleAction action was not found");

            // The parsed delay is passed through RecorderRuleActionBase to RuleActionBase.
            TimeSpan delay = ParseDelay(actionNode);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new DRARIVELRuleAction(ruleEngine, new Guid(actionIdNode.InnerText), actionNameNode.InnerText, delay);
        }

        #endregion RuleActionFactoryBase implementation
    }

    internal sealed class DRARIVELRuleAction : RecorderRuleActionBase
    {
        /// <summary>
        /// Set once in the constructor and sent unchanged with every call Execute makes.
        /// </summary>
        private Guid _actionId;
        private string _actionName;

        public DRARIVELRuleAction(IRuleEngine ruleEngine, Guid actionId, string actionName, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            _actionId = actionId;
            _actionName = actionName;
        }

        #region RuleActionBase implementation

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            // Global events produce no call at all, even when targets are present.
            if (triggerEvent.IsGlobal)
            {
                return;
            }

            // Targets of any other type are ignored, and each DRARIVEL target gets its own call,
            // so two such targets yield two calls with the same id, name and event.
            foreach (ActionTarget target in expandedActionTargets)
            {
                if (target.TargetType == ActionTargetType.DRARIVEL)
                {
                    Recorder.Instance.CommunicationManager.DRARIVELActionExecuteAsync(
                        _actionId,
                        _actionName,
                        target.TargetItems.ToArray(),
                        triggerEvent);
                }
            }
        }

        #endregion RuleActionBase implementation
    }
}
