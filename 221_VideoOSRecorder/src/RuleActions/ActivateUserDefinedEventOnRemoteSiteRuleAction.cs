/*
 * Turns a rule action configuration into an action that asks a remote site to raise a named
 * user-defined event. The factory reads the SiteId and UserDefinedEvent parameters from the action
 * XML and passes them, together with the rule engine, to the action, which keeps them for its
 * lifetime. When the rule fires, the action hands the site id, the event name and the trigger's
 * source id to the communication manager, then logs the request.
 */
using System;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.TriggerUserDefinedEventOnRemoteSite", "CA4D8E4F-F349-440b-B119-0F2FFA2459DE", ActionTargetType.None)]
    internal sealed class ActivateUserDefinedEventOnRemoteSiteRuleActionFactory : RuleActionFactoryBase
    {
        public ActivateUserDefinedEventOnRemoteSiteRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : 
            base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Both parameters are required. If either is missing, creation stops with a
            // RuleConfigurationException before any value is parsed.
            XmlNode siteIdNode = GetActionParameterByName(actionNode, "SiteId");
            
            if(siteIdNode == null)
            {
                throw new RuleConfigurationException("SiteId parameter for ActivateUserDefinedEventOnRemoteSite action was not found");
            }

            XmlNode userDefinedEventNode = GetActionParameterByName(actionNode, "UserDefinedEvent");

            if (userDefinedEventNode == null)
            {
                throw new RuleConfigurationException("UserDefinedEvent parameter for ActivateUserDefinedEventOnRemoteSite action was not found");
            }

            // The Guid constructor throws FormatException when the SiteId text is not a valid
            // GUID, so a malformed id fails when the action is created rather than when the rule
            // fires.
            Guid siteId = new Guid(siteIdNode.InnerText);

            string userDefinedEventName = userDefinedEventNode.InnerText;

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new ActivateUserDefinedEventOnRemoteSiteRuleAction(ruleEngine, siteId, userDefinedEventName);
            
        }
    }

    internal sealed class ActivateUserDefinedEventOnRemoteSiteRuleAction : RuleActionBase
    {
        private Guid _siteId;
        private string _userDefinedEventName;

        public ActivateUserDefinedEventOnRemoteSiteRuleAction(IRuleEngine ruleEngine, Guid siteId, string userDefinedEventName) : base(ruleEngine)
        {
            _siteId = siteId;
            _userDefinedEventName = userDefinedEventName;
        }

        /// <summary>
        /// Only a null trigger event is rejected. expandedActionTargets is never read, because the
        /// factory declares no target type.
        /// </summary>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }

            // Global trigger events are ignored: nothing is sent and nothing is logged for them.
            if (triggerEvent.IsGlobal)
            {
                return;
            }

            Recorder.Instance.CommunicationManager.ActivateUserDefinedEventOnRemoteSiteAsync(this._siteId, this._userDefinedEventName, triggerEvent.SourceId);
            RuleEngine.Logger.LogInformation("ActivateUserDefinedEventOnRemoteSiteRuleAction, Executing action. siteId={SiteId}, userdefinedevent={UserDefinedEvent}, sourceId: {EventSourceId}", this._siteId.ToString(), this._userDefinedEventName, triggerEvent.SourceId);
        }
    }
}
