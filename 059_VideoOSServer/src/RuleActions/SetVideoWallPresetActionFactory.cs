using System;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// This factory makes it possible to create an SetVideoWallPresetRuleAction that can be used in the rule activator.
    /// 
    /// The attribute is necessary information for the place where these are registered.
    /// </summary>
    [RuleActionFactory("VideoOS.SetVideoWallPreset", "B4B7FE57-3161-4bc8-B994-94EBF6AFF7AE", ActionTargetType.AllSources)]
    internal sealed class SetVideoWallPresetRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetVideoWallPresetRuleActionFactory"/> class.
        /// </summary>
        /// <param name="ruleActionDataProvider">Parameter to be passed along to the RuleActionFactoryBase constructor.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="ruleActionDataProvider" /> is <see langword="null" />.</exception>
        public SetVideoWallPresetRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="T:VideoOS.Rules.Interfaces.IRuleAction"/> interface.
        /// </summary>
        /// <param name="subRule">The <see cref="T:VideoOS.Rules.Interfaces.ISubRule"/> that owns the action.</param>
        /// <param name="actionNode">The xml node that represent the action.</param>
        /// <returns>An instance of the <see cref="T:VideoOS.Rules.Interfaces.IRuleAction"/> interface.</returns>
        /// <exception cref="RuleConfigurationException">If some parts of the action node could not be understood.</exception>
        /// <exception cref="XmlException">The actionNode argument contains invalid XML.</exception>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Extract values from the rule node.
            XmlNode idNode = GetActionParameterByName(actionNode, "VideoWallId");
            // Only VideoWallId gets a configuration error when it is missing; a missing PresetId
            // fails below with a NullReferenceException.
            if (idNode == null)
                throw new RuleConfigurationException("VideoWallId parameter for SetVideoWallPreset action was not found");
            // Whitespace around the id is trimmed before parsing, because stored XML may wrap the
            // text in newlines or indentation.
            Guid videoWallId = new Guid(idNode.InnerText.Trim());

            Guid presetId = new Guid(GetActionParameterByName(actionNode, "PresetId").InnerText.Trim());

            TimeSpan delay = ParseDelay(actionNode);
            // Unlike the bookmark and matrix factories, no Server reference is captured; Execute
            // uses Server.Instance.
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new SetVideoWallPresetRuleAction(ruleEngine, videoWallId, presetId, delay);
        }
    }

    /// <summary>
    /// This class encapsulates an action that will apply a video wall preset
    /// </summary>
    internal sealed class SetVideoWallPresetRuleAction : RuleActionBase
    {
        /// <summary>
        /// The factory registers AllSources, so the action targets are ignored and the preset
        /// always comes from these two ids.
        /// </summary>
        Guid videoWallId;
        Guid presetId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetVideoWallPresetRuleAction"/> class.
        /// </summary>
		/// <param name="ruleEngine">Parent rule engine.</param>
        /// <param name="videoWallId">Video wall ID.</param>
        /// <param name="presetId">Preset ID.</param>
		/// <param name="delay">Delay.</param>
        public SetVideoWallPresetRuleAction(IRuleEngine ruleEngine,
                                             Guid videoWallId,
                                             Guid presetId,
                                             TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.videoWallId = videoWallId;
            this.presetId = presetId;
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="expandedActionTargets">An actually resolved action target which has taken any set in/out into account.</param>
        /// <param name="triggerEvent">The event that triggered the rule, including the timestamp of the event.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            // The preset is applied on every execution, whatever devices or event triggered it.
            ICallContextInfo callContextInfo = Server.Instance.CreateServerServiceCallContextUserInfo();
            VideoWallCommand command = new VideoWallCommand(videoWallId, presetId);
            // Unlike the bookmark and matrix actions, a callback is registered here so that the
            // outcome is logged.
            CommandProcessor.ProcessAsync(command, callContextInfo, new ResponseDelegate(ProcessCommandCallback));
        }

        /// <summary>
        /// The callback only logs at debug level and leaves the response unchecked, so a failed
        /// preset is visible only in debug logs.
        /// </summary>
        internal void ProcessCommandCallback(CommandBase command, ResponseBase response)
        {
            // The cast holds because this callback is registered only for the VideoWallCommand
            // sent in Execute.
            VideoWallCommand videoWallCommand = (VideoWallCommand)command;
            // Only the response type is logged, not its contents.
            Server.Instance.Logger.LogDebug("Command processed. Command={Command} (operation={Operation}); Response={Response}", videoWallCommand.GetType(), videoWallCommand.OperationType, response.GetType());
        }
    }

    /// <summary>
    /// This factory makes it possible to create an SetMonitorViewRuleAction that can be used in the rule activator.
    /// 
    /// The attribute is necessary information for the place where these are registered.
    /// </summary>
    [RuleActionFactory("VideoOS.SetMonitorView", "60597686-9140-4c37-984A-1B266A3F0FF0", ActionTargetType.AllSources)]
    internal sealed class SetMonitorViewRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetMonitorViewRuleActionFactory"/> class.
        /// </summary>
        /// <param name="ruleActionDataProvider">Parameter to be passed along to the RuleActionFactoryBase constructor.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="ruleActionDataProvider" /> is <see langword="null" />.</exception>
        public SetMonitorViewRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="T:VideoOS.Rules.Interfaces.IRuleAction"/> interface.
        /// </summary>
        /// <param name="subRule">The <see cref="T:VideoOS.Rules.Interfaces.ISubRule"/> that owns the action.</param>
        /// <param name="actionNode">The xml node that represent the action.</param>
        /// <returns>An instance of the <see cref="T:VideoOS.Rules.Interfaces.IRuleAction"/> interface.</returns>
        /// <exception cref="RuleConfigurationException">If some parts of the action node could not be understood.</exception>
        /// <exception cref="XmlException">The actionNode argument contains invalid XML.</exception>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Extract values from the rule node.
            XmlNode idNode = GetActionParameterByName(actionNode, "VideoWallId");
            // As with the preset action, only VideoWallId has a friendly error; a missing
            // MonitorId or ViewId throws a NullReferenceException.
            if (idNode == null)
                throw new RuleConfigurationException("VideoWallId parameter for SetMonitorView action was not found");
            Guid videoWallId = new Guid(idNode.InnerText.Trim());

            // All three ids must be Guids; a malformed value throws a FormatException during rule
            // creation.
            Guid monitorId = new Guid(GetActionParameterByName(actionNode, "MonitorId").InnerText.Trim());
            Guid viewId = new Guid(GetActionParameterByName(actionNode, "ViewId").InnerText.Trim());

            TimeSpan delay = ParseDelay(actionNode);
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new SetMonitorViewRuleAction(ruleEngine, videoWallId, monitorId, viewId, delay);
        }
    }

    /// <summary>
    /// This class encapsulates an action that will set view of a Monitor
    /// </summary>
    internal sealed class SetMonitorViewRuleAction : RuleActionBase
    {
        Guid videoWallId;
        Guid monitorId;
        Guid viewId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetMonitorViewRuleAction"/> class.
        /// </summary>
		/// <param name="ruleEngine">Parent rule engine.</param>
        /// <param name="videoWallId">Video wall ID.</param>
        /// <param name="monitorId">Monitor ID.</param>
        /// <param name="viewId">View ID.</param>
		/// <param name="delay">Delay.</param>
        public SetMonitorViewRuleAction(IRuleEngine ruleEngine,
                                             Guid videoWallId,
                                             Guid monitorId,
                                             Guid viewId,
                                             TimeSpan delay)
            : base(ruleEngine, delay)
        {
            // The ids are fixed for the action's lifetime, so changing the view requires
            // rebuilding the rule.
            this.videoWallId = videoWallId;
            this.monitorId = monitorId;
            this.viewId = viewId;
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="expandedActionTargets">An actually resolved action target which has taken any set in/out into account.</param>
        /// <param name="triggerEvent">The event that triggered the rule, including the timestamp of the event.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            ICallContextInfo callContextInfo = Server.Instance.CreateServerServiceCallContextUserInfo();
            // This is the three-id overload of VideoWallCommand, which picks a monitor and a view
            // rather than a preset.
            VideoWallCommand command = new VideoWallCommand(videoWallId, monitorId, viewId);
            CommandProcessor.ProcessAsync(command, callContextInfo, new ResponseDelegate(ProcessCommandCallback));
        }

        /// <summary>
        /// Same logging-only callback as the preset action; the response is not inspected.
        /// </summary>
        internal void ProcessCommandCallback(CommandBase command, ResponseBase response)
        {
            VideoWallCommand videoWallCommand = (VideoWallCommand)command;
            Server.Instance.Logger.LogDebug("Command processed. Command={Command} (operation={Operation}); Response={Response}", videoWallCommand.GetType(), videoWallCommand.OperationType, response.GetType());
        }
    }
}
