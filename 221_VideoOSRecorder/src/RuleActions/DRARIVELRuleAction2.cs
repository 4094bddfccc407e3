/*
 * Builds and runs the rule action registered as VideoOS.DRARIVELAction2, which works like the
 * single-set version but also sends a second set of item ids. The factory requires DrarivelId,
 * DrarivelName, Items2 and ItemGroups2, turns the last two into Guid arrays and stores them with
 * the delay in a DRARIVELRuleAction2. On each non-global event, Execute merges the second items
 * with every member found under the second groups and sends that set alongside each DRARIVEL
 * target's own items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Like VideoOS.DRARIVELAction, but it also carries a second set of items given by "Items2" and
    /// "ItemGroups2".
    /// </summary>
    [RuleActionFactory("VideoOS.DRARIVELAction2", "91304EDB-8637-444A-AEEA-A8D2A05E2955", ActionTargetType.DRARIVEL, "Items", "ItemGroups")]
    internal sealed class DRARIVELRuleAction2Factory : RuleActionFactoryBase
    {
        public DRARIVELRuleAction2Factory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }

        #region RuleActionFactoryBase implementation

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            XmlNode actionIdNode = GetActionParameterByName(actionNode, "DrarivelId");
            if (actionIdNode == null)
                throw new RuleConfigurationException("DrarivelId parameter for DRARIVELRuleAction action was not found");

            XmlNode actionNameNode = GetActionParameterByName(actionNode, "DrarivelName");
            if (actionNameNode == null)
                throw new RuleConfigurationException("DrarivelName parameter for DRARIVELRuleAction action was not found");

            // Items2 and ItemGroups2 are checked for presence only; what they hold is left to
            // BuildGuidArray.
            XmlNode param2Node = GetActionParameterByName(actionNode, "Items2");
            if (param2Node == null)
                throw new RuleConfigurationException("Items2 parameter for DRARIVELRuleAction2 action was not found");

            XmlNode paramGroups2Node = GetActionParameterByName(actionNode, "ItemGroups2");
            if (paramGroups2Node == null)
                throw new RuleConfigurationException("ItemGroups2 parameter for DRARIVELRuleAction2 action was not found");

            Guid[] param2 = BuildGuidArray(param2Node);
            Guid[] paramGroups2 = BuildGuidArray(paramGroups2Node);

            TimeSpan delay = ParseDelay(actionNode);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            // The DrarivelId text goes straight to the Guid constructor, so a value that is not a
            // Guid throws FormatException instead of a RuleConfigurationException.
            return new DRARIVELRuleAction2(ruleEngine, new Guid(actionIdNode.InnerText), actionNameNode.InnerText, param2, paramGroups2, delay);
        }

        #endregion RuleActionFactoryBase implementation
    }

    internal sealed class DRARIVELRuleAction2 : RecorderRuleActionBase
    {
        private Guid _actionId;
        private string _actionName;
        private Guid[] _param2;
        private Guid[] _paramGroups2;

        public DRARIVELRuleAction2(IRuleEngine ruleEngine, Guid actionId, string actionName, Guid[] param2, Guid[] paramGroups2, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            _actionId = actionId;
            _actionName = actionName;
            _param2 = param2;
            _paramGroups2 = paramGroups2;
        }

        #region RuleActionBase implementation

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            if (triggerEvent.IsGlobal)
            {
                return;
            }

            foreach (ActionTarget target in expandedActionTargets)
            {
                if (target.TargetType == ActionTargetType.DRARIVEL)
                {
                    // The merged set is rebuilt for every DRARIVEL target from the stored arrays
                    // and the group configuration as it stands at that moment.
                    HashSet<Guid> members = new HashSet<Guid>(_param2);
                    foreach (Guid group in _paramGroups2)
                    {
                        // UnionWith drops duplicates: with Items2 {A} and one group whose
                        // descendants are {A, B}, the set ends up as {A, B}, with A only once.
                        members.UnionWith(base.RuleEngine.GroupConfiguration.FindAllDescendantMembersByGroup(group));
                    }

                    // The target's own items and the merged second set are sent as two separate
                    // arrays; the order of the merged array follows the HashSet and is not
                    // defined.
                    Recorder.Instance.CommunicationManager.DRARIVELAction2ExecuteAsync(
                        _actionId,
                        _actionName,
                        target.TargetItems.ToArray(),
                        members.ToArray(),
                        triggerEvent);
                }
            }
        }

        #endregion RuleActionBase implementation
    }
}
