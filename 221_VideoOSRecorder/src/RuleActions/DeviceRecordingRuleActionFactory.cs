using System;
using System.Xml;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Rule action for toggling On/off recording on a device
    /// </summary>
    [RuleActionFactoryAttribute("VideoOS.DeviceRecording", "37C1780F-34CC-43C4-BA21-6DFAE3A4F93F", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceRecordingRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Create DeviceRecordingRuleActionFactory rule action factory instance.
        /// </summary>
        /// <param name="ruleActionDataProvider">The ruleActionDataProvider from the parent factory</param>
        public DeviceRecordingRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        { }

        /// <summary>
        /// Create a new instance of DeviceRecordingRuleAction in response to being called by Rule Engine. 
        /// </summary>
        /// <param name="subRule">The sub rule from which the action is requested.</param>
        /// <param name="actionNode">
        /// The configuration data for a single RuleAction - one &lt;Action&gt; node, e.g.
        ///        &lt;Configuration&gt;
        ///            &lt;ActionDefinitionId&gt;5A43E704-5F8A-449c-ADF9-795814516294&lt;/ActionDefinitionId&gt;
        ///            &lt;ActiveAdmin&gt;
        ///                &lt;ActionMode&gt;ActionWhileTimeSpanActive&lt;/ActionMode&gt;
        ///                &lt;ActionValue /&gt;
        ///             &lt;/ActiveAdmin&gt;
        ///        &lt;/Configuration&gt;
        /// </param>
        /// <returns>A DeviceRecordingRuleAction</returns>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // A null actionNode is not checked here; whether that is allowed is up to
            // GetActionParameterByName.
            if (subRule == null)
                throw new ArgumentNullException("subRule");

            // A State parameter is required; without it the rule configuration is rejected.
            XmlNode parameter = GetActionParameterByName(actionNode, "State");
            if (parameter == null)
                throw new RuleConfigurationException("State parameter for DeviceRecording action was not found");

            // Boolean value that contains the state to set
            bool recordingState = (parameter.InnerText.Trim() == "On") ? true : false;
            TimeSpan delay = ParseDelay(actionNode);

            // The cast throws InvalidCastException if the provider does not implement
            // ISecretRecorderRuleActionDataProvider.
            DeviceStateManager deviceStateManager = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).DeviceStateManager;
            IRuleEngine ruleEngine = base.ruleActionDataProvider.RuleEngine;
            // The parent rule's ID becomes the action's source rule ID, so all actions in one rule
            // share transaction and clearing scope.
            return new DeviceRecordingRuleAction(ruleEngine, deviceStateManager, subRule.ParentRule.ID, recordingState, delay);
        }
    }
}
