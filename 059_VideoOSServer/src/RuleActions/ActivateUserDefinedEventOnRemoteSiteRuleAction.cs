/*
 * Turns a rule's configured site id and user-defined event name into a command that is handed to
 * the command processor when the rule fires. The factory reads the SiteId and UserDefinedEvent
 * parameters from the action XML and rejects a missing one with RuleConfigurationException. It
 * then gives both values, with the rule engine, to a new action. Execute builds the command with
 * the trigger event's source id and submits it with a server call context and a callback, then
 * logs the values; the callback only logs the command and response types.
 */
using System;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using static VideoOS.Common.Integration.Data;
using VideoOS.Rules;
using VideoOS.Rules.Adapters.Services;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// Factory class, create ActivateUserDefinedEventOnRemoteSiteRuleAction class instances
    /// </summary>
    [RuleActionFactory("VideoOS.TriggerUserDefinedEventOnRemoteSite", "CA4D8E4F-F349-440b-B119-0F2FFA2459DE",
        ActionTargetType.NoAction)]
    internal sealed class ActivateUserDefinedEventOnRemoteSiteRuleActionFactory : RuleActionFactoryBase
    {
        public ActivateUserDefinedEventOnRemoteSiteRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Both parameters are looked up by name, and the SiteId check comes first, so when
            // both are missing only the SiteId error is reported.
            XmlNode siteIdNode = GetActionParameterByName(actionNode, "SiteId");
            if (siteIdNode == null)
            {
                throw new RuleConfigurationException("SiteId parameter for ActivateUserDefinedEventOnRemoteSite action was not found");
            }

            XmlNode userDefinedEventNode = GetActionParameterByName(actionNode, "UserDefinedEvent");
            if (userDefinedEventNode == null)
            {
                throw new RuleConfigurationException("UserDefinedEvent parameter for ActivateUserDefinedEventOnRemoteSite action was not found");
            }

            // new Guid(string) throws FormatException when the text is not a GUID, so a malformed
            // SiteId fails here, while the rule is being created, not when it fires.
            Guid siteId = new Guid(siteIdNode.InnerText);
            string userDefinedEvent = userDefinedEventNode.InnerText;

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;


            return new ActivateUserDefinedEventOnRemoteSiteRuleAction(ruleEngine, siteId, userDefinedEvent);
        }
    }

    /// <summary>
    /// Class for handling data during rule action execution. Each rule using this action type owns an instance of this class
    /// </summary>
    internal sealed class ActivateUserDefinedEventOnRemoteSiteRuleAction : RuleActionBase
    {

        private Guid siteId;

        private string userDefinedEventName;

        public ActivateUserDefinedEventOnRemoteSiteRuleAction(IRuleEngine ruleEngine, Guid siteId, string userDefinedEventName) : base(ruleEngine)
        {
            this.siteId = siteId;
            this.userDefinedEventName = userDefinedEventName;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            ICallContextInfo serverServiceCallContextUserName = Server.Instance.CreateServerServiceCallContextUserInfo();
            // A new command is built on each firing, carrying the configured site and event pair
            // plus the source id of the event that fired the rule.
            ActivateUserDefinedEventOnRemoteSiteCommand cmd = new ActivateUserDefinedEventOnRemoteSiteCommand(this.siteId, this.userDefinedEventName, triggerEvent.SourceId);
            // ProcessCommandCallback is passed as the response delegate, so that method is where
            // the response to this command is seen.
            CommandProcessor.ProcessAsync(cmd, serverServiceCallContextUserName, new ResponseDelegate(ProcessCommandCallback));
            RuleEngine.Logger.LogInformation("ActivateUserDefinedEventOnRemoteSiteRuleAction, Executing action. siteId={SiteId}, userdefinedevent={UserDefinedEventName}, sourceId={EventSourceId}",
                this.siteId.ToString(), this.userDefinedEventName, triggerEvent.SourceId);
        }

        internal void ProcessCommandCallback(CommandBase command, ResponseBase response)
        {
            Server.Instance.Logger.LogDebug("Command processed. Command={Command}; Response={Response}", command.GetType(), response.GetType());
        }
    }
}
