/*
 * Builds DeviceStartPluginRuleAction instances for the VideoOS.DeviceStartPlugin action, which
 * targets devices given directly or through device groups. CreateRuleAction reads the PluginIds
 * parameter into a GUID array and takes the recorder from the data provider. It then hands the
 * action the logger held here.
 */
using System;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.ServerLog;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.ObjectModel.Database;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceStartPlugin", "416888E8-E7B1-465e-999A-730FF3E0BBF4", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceStartPluginRuleActionFactory : RuleActionFactoryBase
    {
        private readonly ILocalizedLogger _auditAndSystemLogger;

        public DeviceStartPluginRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider, ILocalizedLogger auditAndSystemLogger)
            : base(ruleActionDataProvider)
        {
            // A null logger fails here at construction, so every action this factory creates gets
            // a non-null logger.
            _auditAndSystemLogger = auditAndSystemLogger ?? throw new ArgumentNullException(nameof(auditAndSystemLogger));
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var pluginIds = BuildGuidArray(GetActionParameterByName(actionNode, "PluginIds"));
            // The cast throws InvalidCastException if the data provider does not implement
            // ISecretRecorderRuleActionDataProvider.
            var recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            var ruleEngine = ruleActionDataProvider.RuleEngine;
            return new DeviceStartPluginRuleAction(ruleEngine, recorder, pluginIds, _auditAndSystemLogger);
        }
    }
}
