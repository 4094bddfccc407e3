using System;
using System.Xml;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// A PTZ RuleAction factory that can start or stop a schema.
    /// </summary>
    [RuleActionFactoryAttribute("VideoOS.DeviceStartStopPatrolling", "AD0BBA03-E87B-49E6-A686-B008525EF9B6", ActionTargetType.Device, "DeviceId")]
    internal sealed class DeviceStartStopPatrollingRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Create DeviceStartStopPatrollingRuleActionFactory rule action factory instance.
        /// </summary>
        /// <param name="ruleActionDataProvider">The ruleActionDataProvider from the parent factory</param>
        public DeviceStartStopPatrollingRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        { }

        /// <summary>
        /// Create a new instance of the DeviceStartStopPatrollingRuleAction class in response to being calle by Rule Engine. 
        /// </summary>
        /// <param name="subRule">The sub rule from which the action is requested.</param>
        /// <param name="actionNode">
        /// The configuration data for a single RuleAction - one &lt;Action&gt; node, e.g.
        ///             &lt;Configuration&gt;
        ///            &lt;ActionDefinitionId&gt;5B3EC77F-2F61-4618-9DEC-0F28BEB09060&lt;/ActionDefinitionId&gt;
        ///            &lt;ActiveAdmin&gt;
        ///                &lt;ActionMode&gt;ActionWhileTimeSpanActive&lt;/ActionMode&gt;
        ///                &lt;ActionValue /&gt;
        ///            &lt;/ActiveAdmin&gt;
        ///            &lt;InactiveAdmin&gt;
        ///                &lt;ActionMode&gt;ActionNoDeviceChange&lt;/ActionMode&gt;
        ///                &lt;ActionValue /&gt;
        ///            &lt;/InactiveAdmin&gt;
        ///            &lt;Parameters&gt;
        ///                &lt;Parameter&gt;
        ///                    &lt;Name&gt;DeviceId&lt;/Name&gt;
        ///                    &lt;Value &gt;DC263106-8073D7D1-5D258264-DB73246F-CA4BE10B&lt;/Value&gt;
        ///                &lt;/Parameter&gt;
        ///                &lt;Parameter&gt;
        ///                    &lt;Name&gt;State&lt;/Name&gt;
        ///                    &lt;Value &gt;On&lt;/Value&gt;
        ///                &lt;/Parameter&gt;
        ///                &lt;Parameter&gt;
        ///                    &lt;Name&gt;PatrollingSchemaId&lt;/Name&gt;
        ///                    &lt;Value &gt;1d385234-d394-462d-9261-d9e19109e749&lt;/Value&gt;
        ///                &lt;/Parameter&gt;
        ///            &lt;/Parameters&gt;
        ///        &lt;/Configuration&gt;
        /// </param>
        /// <returns>A DeviceStartpatrollingRuleAction</returns>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            if (subRule == null)
                throw new ArgumentNullException("subRule");

            XmlNode parameter;

            // A State parameter is required; without it the rule configuration is rejected.
            parameter = GetActionParameterByName(actionNode, "State");
            if (parameter == null)
                throw new RuleConfigurationException("State parameter for DeviceStartStopPatrollingRuleAction action was not found");

            // Boolean value that contains the start/stop state to set
            bool startPatrolling = (parameter.InnerText.Trim() == "On") ? true : false;

            // Only the first schema ID is passed on. If the parameter yields an empty array,
            // indexing it below throws IndexOutOfRangeException.
            Guid[] patrollingSchemaIds = BuildGuidArray(GetActionParameterByName(actionNode, "PatrollingSchemaId"));
            TimeSpan delay = ParseDelay(actionNode);
            // Priority is read here and handed to the action; it is used only by the patrolling
            // action, not by the recording or feed actions.
            int priority = ParsePriority(actionNode);

            // This action takes the Recorder rather than the DeviceStateManager. The cast throws
            // if the provider does not implement the secret interface.
            Recorder recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            IRuleEngine ruleEngine = base.ruleActionDataProvider.RuleEngine;
            return new DeviceStartStopPatrollingRuleAction(ruleEngine, startPatrolling, recorder, subRule.ParentRule.ID, patrollingSchemaIds[0], priority, delay);
        }
    }
}
