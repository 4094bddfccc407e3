/*
 * Builds and runs a rule action that pushes one fixed set of driver settings to every device the
 * rule targets. The factory parses the Settings parameter into a MultiDriverSettings object for
 * each action it creates. On every execution, the action queues one update command per targeted
 * device id.
 */
using System;
using System.Xml;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceChangeSettings", "54D3F81B-9A9B-4daa-ACB3-5AA33B87889F", ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceChangeSettingsRuleActionFactory : RuleActionFactoryBase
    {
        private MultiDriverSettings settings;

        public DeviceChangeSettingsRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            if (subRule == null)
            {
                throw new ArgumentNullException("subRule");
            }

            // A missing Settings parameter throws RuleConfigurationException. The subRule check
            // above runs first, even though subRule is not otherwise used here.
            var s = GetActionParameterByName(actionNode, "Settings");

            if (s == null)
            {
                throw new RuleConfigurationException("Settings parameter for DeviceChangeSettings action was not found");
            }

            // The parsed object is also stored in the factory field, which each call overwrites.
            // The action receives this same instance.
            settings = new MultiDriverSettings(s.InnerText);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new DeviceChangeSettingsRuleAction(ruleEngine, settings);
        }
    }

    internal sealed class DeviceChangeSettingsRuleAction : RecorderRuleActionBase
    {
        private MultiDriverSettings settings;

        private const string ROWNOTFOUND = "XXX";

        public DeviceChangeSettingsRuleAction(IRuleEngine ruleEngine, MultiDriverSettings settings) : base(ruleEngine)
        {
            this.settings = settings;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
            {
                throw new ArgumentNullException("expandedActionTargets");
            }
            
            // Targets of any other type are skipped without notice. The trigger event is not read,
            // so only a null target collection is rejected.
            foreach (ActionTarget target in expandedActionTargets)
            {
                if (target.TargetType == ActionTargetType.DeviceOrDeviceGroup)
                {
                    foreach (Guid targetGuid in target.TargetItems)
                    {
                        // Each command is handed to the command processor with the recorder's call
                        // context. NullResponseSink discards the response, so no result comes back
                        // to the rule.
                        CommandProcessor.ProcessAsync(new DeviceUpdateSettingsCommand(targetGuid, settings), Recorder.Instance.RecorderCallContextInfo, CommandProcessor.NullResponseSink);
                    }
                }
            }
        }
    }
}
