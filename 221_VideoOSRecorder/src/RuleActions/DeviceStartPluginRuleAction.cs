/*
 * Enables a fixed set of media plugins on each device that a rule targets. Execute walks the
 * expanded targets and keeps only device-type entries. For every device and every plugin id, it
 * asks the configuration dataset whether that plugin is configured on that device. Each missing
 * configuration writes a RecorderPluginNotConfigured entry, under the device's display name, to
 * both the recorder log manager and the audit and system logger. The check only reports;
 * afterwards the device instance is looked up and EnablePlugins is called with the whole plugin
 * array and true.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.ServerLog;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.RuleActions
{
    internal sealed class DeviceStartPluginRuleAction : RecorderRuleActionBase
    {
        private readonly ILocalizedLogger _auditAndSystemLogger;
        private Recorder recorder;
        /// <summary>
        /// Plugin ids parsed by the factory from the rule's PluginIds parameter; the same array is
        /// checked for each device and then passed whole to EnablePlugins.
        /// </summary>
        private Guid[] pluginIds;

        public DeviceStartPluginRuleAction(IRuleEngine ruleEngine, Recorder recorder, Guid[] pluginIds, ILocalizedLogger auditAndSystemLogger) : base(ruleEngine)
        {
            _auditAndSystemLogger = auditAndSystemLogger;
            this.recorder = recorder;
            this.pluginIds = pluginIds;
        }


        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            RuleEngine.Logger.LogInformation("DeviceStartPluginRuleAction trigged, Executing action.startdevice, sourceId={SourceId}", triggerEvent.SourceId);

            foreach (ActionTarget ad in expandedActionTargets)
            {
                if (ad.TargetType != ActionTargetType.Device)
                    continue;

                foreach (Guid deviceId in ad.TargetItems)
                {
                    foreach (Guid pluginId in pluginIds)
                    {
                        // Runs once per device and plugin pair, so a device missing two plugins
                        // produces two pairs of log entries.
                        if (!recorder.ConfigurationDatasetHolder.IsPluginConfigured(deviceId, pluginId))
                        {
                            string deviceName = recorder.ConfigurationDatasetHolder.DeviceDisplayName(deviceId);

                            // When starting scheduling as well as triggering manually, logging / audit is NOT performed in ManagementServer
                            var issueSystemLogEntry = new LogEntrySystem(LogEntryId.RecorderPluginNotConfigured, deviceId, SourceType.Device, deviceName, new[] { deviceName });
                            RecorderLogManager.Instance.AddLogEntry(issueSystemLogEntry);

                            // Audit & system
                            _auditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error,
                                                LogEntryId.RecorderPluginNotConfigured,
                                                deviceId,
                                                deviceName,
                                                SourceType.Device,
                                                () => { return VideoOS.Common.Integration.Properties.LogDefinitions.RecorderPluginNotConfigured; },
                                                new object[] { deviceName });
                        }
                    }
                    // A device with no running instance is skipped by the null-conditional call
                    // without any error, yet the configuration entries above are still written for
                    // it.
                    var dev = recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
                    dev?.MediaStreamHandler.EnablePlugins(pluginIds, true);
                }
            }
        }
    }
}
