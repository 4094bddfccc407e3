/*
 * Disables a fixed set of media plugins on every targeted device that has a running instance.
 * Execute walks the device-type action targets and calls EnablePlugins with the plugin array and
 * false on each device found. Non-device targets and devices without an instance are skipped
 * silently. Unlike the start-plugin action, it does not check plugin configuration.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.RuleActions
{
    internal sealed class DeviceStopPluginRuleAction : RecorderRuleActionBase
    {
        private Recorder recorder;
        /// <summary>
        /// Parsed by the factory from the PluginIds parameter and passed unchanged for every
        /// device.
        /// </summary>
        private Guid[] pluginIds;


        public DeviceStopPluginRuleAction(IRuleEngine ruleEngine, Recorder recorder, Guid[] pluginIds) : base(ruleEngine)
        {
            this.recorder = recorder;
            this.pluginIds = pluginIds;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            RuleEngine.Logger.LogInformation("DeviceStopPluginRuleAction trigged, Executing action.startdevice, sourceId={SourceId}", triggerEvent.SourceId);

            foreach (ActionTarget ad in expandedActionTargets)
            {
                if (ad.TargetType != ActionTargetType.Device)
                    continue;
                foreach (Guid deviceId in ad.TargetItems)
                {
                    var dev = recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
                    dev?.MediaStreamHandler.EnablePlugins(pluginIds, false);
                }
            }
        }
    }
}
