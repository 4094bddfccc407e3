/*
 * Variant of the DRARIVEL rule action that also carries a fixed list of item ids and item-group
 * ids from the action XML. The factory requires four parameters (DrarivelId, DrarivelName, Items2
 * and ItemGroups2), turns the two lists into Guid arrays and builds the action. When the rule
 * fires, for each marked-resource target the action merges the configured items with all
 * descendant members of the configured groups into one set. It sends that set, the target's items
 * and the converted trigger event in a DRARIVELAction2ExecuteCommand, processed asynchronously.
 */
using System;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// Implementation of the rule action that will invoke the DRARIVEL action. Markedresource Items and ItemGroups
    /// </summary>
    [RuleActionFactory("VideoOS.DRARIVELAction2", "91304EDB-8637-444A-AEEA-A8D2A05E2955", ActionTargetType.MarkedResource, "Items", "ItemGroups")]
    internal sealed class DRARIVELRuleAction2Factory : RuleActionFactoryBase
    {
        public DRARIVELRuleAction2Factory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            XmlNode param1 = GetActionParameterByName(actionNode, @"DrarivelId");
            if (param1 == null)
            {
                throw new RuleConfigurationException(@"DrarivelId parameter for DRARIVELRuleAction2 action was not found");
            }
            XmlNode param1Name = GetActionParameterByName(actionNode, @"DrarivelName");
            if (param1Name == null)
            {
                throw new RuleConfigurationException(@"DrarivelName parameter for DRARIVELRuleAction2 action was not found");
            }
            XmlNode param2 = GetActionParameterByName(actionNode, @"Items2");
            if (param2 == null)
            {
                throw new RuleConfigurationException(@"Items2 parameter for DRARIVELRuleAction2 action was not found");
            }
            XmlNode param2Groups = GetActionParameterByName(actionNode, @"ItemGroups2");
            if (param2Groups == null)
            {
                throw new RuleConfigurationException(@"ItemGroups2 parameter for DRARIVELRuleAction2 action was not found");
            }
            // Both id lists are parsed once, when the rule is loaded; only group membership is
            // resolved later, when the action runs.
            Guid[] list2 = BuildGuidArray(param2);
            Guid[] list2Groups = BuildGuidArray(param2Groups);
            IRuleEngine ruleEng = ruleActionDataProvider.RuleEngine;
            TimeSpan delay = ParseDelay(actionNode);
            
            // new Guid throws FormatException for a DrarivelId that is not a GUID string, so a
            // malformed id stops the rule from being created.
            return new DRARIVELRuleAction2(ruleEng, new Guid(param1.InnerText), param1Name.InnerText, list2, list2Groups, delay);
        }
    }

    internal sealed class DRARIVELRuleAction2 : RuleActionBase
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

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
            {
                throw new ArgumentNullException(nameof(expandedActionTargets));
            }
            if (triggerEvent == null)
            {
                throw new ArgumentNullException(nameof(triggerEvent));
            }

            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                // Only consider targeted markedresource actions.
                if (actionTarget.TargetType == ActionTargetType.MarkedResource)
                {
                    ICallContextInfo callContextUserInfo = VideoOS.Server.Server.Instance.CreateServerServiceCallContextUserInfo();

                    // The set is rebuilt for every target, so group membership reflects the group
                    // configuration at the moment the rule fires. Example: items {A, B} and one
                    // group whose descendants are {B, C} give {A, B, C}, with the duplicate B kept
                    // once.
                    HashSet<Guid> hs = new HashSet<Guid>(_param2);
                    foreach (Guid groupId in _paramGroups2)
                    {
                        // UnionWith adds only ids not yet present, so overlapping groups, or an
                        // item listed both directly and through a group, appear once.
                        hs.UnionWith(RuleEngine.GroupConfiguration.FindAllDescendantMembersByGroup(groupId));
                    }

                    // hs.ToArray yields the ids in set enumeration order, which need not match the
                    // configured order.
                    DRARIVELAction2ExecuteCommand command = new DRARIVELAction2ExecuteCommand(_actionId, _actionName, actionTarget.TargetItems.ToArray(), hs.ToArray(), VideoOS.Rules.Boundary.ToOld(triggerEvent));
                    CommandProcessor.ProcessAsync(command, callContextUserInfo, ProcessCommandCallback);
                }
            }
        }

        /// <summary>
        /// The callback returning the result asynchronously.
        /// </summary>
        /// <param name="command">The Command.</param>
        /// <param name="response">The Response.</param>
        internal void ProcessCommandCallback(CommandBase command, ResponseBase response)
        {
            // Only the runtime types of the command and the response are logged, at debug level;
            // the response is not otherwise used.
            Server.Instance.Logger.LogDebug("Command processed. Command={Command}; Response={Response}", command.GetType(), response.GetType());
        }
    }
}
