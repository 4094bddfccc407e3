using System;
using System.Xml;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Rule action for toggling On/off Device Metadata feeds on a camera
    /// </summary>
    [RuleActionFactoryAttribute("VideoOS.DeviceStartStopFeed", "2E0DACDD-7457-4a99-AC68-1F2298DE57ED", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceStartStopFeedRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Create DeviceStartStopFeedRuleActionFactory rule action factory instance.
        /// </summary>
        /// <param name="ruleActionDataProvider">The ruleActionDataProvider from the parent factory</param>
        public DeviceStartStopFeedRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        { }

        /// <summary>
        /// Create a new instance of DeviceStartStopFeedRuleAction in response to being called by Rule Engine. 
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
        /// <returns>A DeviceStartStopFeedRuleAction</returns>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            if (subRule == null)
                throw new ArgumentNullException("subRule");

            // A State parameter is required; without it the rule configuration is rejected.
            XmlNode parameter = GetActionParameterByName(actionNode, "State");
            if (parameter == null)
                throw new RuleConfigurationException("State parameter for DeviceFeedStartStop action was not found");

            // Boolean value that contains the state to set
            bool feedState = (parameter.InnerText.Trim() == "On") ? true : false;
            TimeSpan delay = ParseDelay(actionNode);

            // The cast throws InvalidCastException if the provider does not implement
            // ISecretRecorderRuleActionDataProvider.
            DeviceStateManager deviceStateManager = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).DeviceStateManager;
            IRuleEngine ruleEngine = base.ruleActionDataProvider.RuleEngine;
            // The parent rule's ID is the scope used for transactions and for clearing by source.
            return new DeviceStartStopFeedRuleAction(ruleEngine, deviceStateManager, subRule.ParentRule.ID, feedState, delay);
        }
    }
}
