/*
 * Builds and runs a rule action that reads a DrarivelId and a DrarivelName from the rule's action
 * XML. When the rule fires, it sends a DRARIVELActionExecuteCommand for each marked-resource
 * target. The factory checks and parses the parameters once, when the rule is loaded. The action
 * keeps them and, in Execute, creates one command per matching target and hands it to the command
 * processor asynchronously; the callback only logs.
 */
using System;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// Implementation of the rule action that will invoke the DRARIVEL action. Markedresource Items
    /// </summary>
    [RuleActionFactory("VideoOS.DRARIVELAction", "D2553916-3170-466C-9CB4-5EE25366C2B2", ActionTargetType.MarkedResource, "Items", "ItemGroups")]
    internal sealed class DRARIVELRuleActionFactory : RuleActionFactoryBase
    {
        public DRARIVELRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Both parameters are required, so a missing one stops the rule from being built with
            // a RuleConfigurationException instead of failing later when the rule fires.
            XmlNode param1 = GetActionParameterByName(actionNode, @"DrarivelId");
            if (param1 == null)
            {
                throw new RuleConfigurationException(@"DrarivelId parameter for DRARIVELRuleAction action was not found");
            }
            XmlNode param2 = GetActionParameterByName(actionNode, @"DrarivelName");
            if (param2 == null)
            {
                throw new RuleConfigurationException(@"DrarivelName parameter for DRARIVELRuleAction action was not found");
            }
            IRuleEngine ruleEng = ruleActionDataProvider.RuleEngine;
            // The parsed delay is passed to the base action together with the values; the subRule
            // argument is not used by this factory.
            TimeSpan delay = ParseDelay(actionNode);
            
            // new Guid throws FormatException if DrarivelId is not a valid GUID string, so a bad
            // configuration fails when the action is created.
            return new DRARIVELRuleAction(ruleEng, new Guid(param1.InnerText), param2.InnerText, delay);
        }
    }

    internal sealed class DRARIVELRuleAction : RuleActionBase
    {
        private Guid _actionId;
        private string _actionName;

        public DRARIVELRuleAction(IRuleEngine ruleEngine, Guid actionId, string actionName, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            _actionId = actionId;
            _actionName = actionName;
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

            // Each marked-resource target produces its own command with a fresh call context, so
            // three such targets send three commands; targets of other types are skipped without
            // error.
            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                // Only consider targeted markedresource actions.
                if (actionTarget.TargetType == ActionTargetType.MarkedResource)
                {
                    ICallContextInfo callContextUserInfo = VideoOS.Server.Server.Instance.CreateServerServiceCallContextUserInfo();
                    DRARIVELActionExecuteCommand command = new DRARIVELActionExecuteCommand(_actionId, _actionName, actionTarget.TargetItems.ToArray(), VideoOS.Rules.Boundary.ToOld(triggerEvent));
                    // ProcessAsync hands the outcome to ProcessCommandCallback later, so Execute
                    // neither waits for nor inspects the result of the command.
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
            // nothing here acts on the response.
            Server.Instance.Logger.LogDebug("Command processed. Command={Command}; Response={Response}", command.GetType(), response.GetType());
        }
    }
}
