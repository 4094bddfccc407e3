/*
 * Sends one device to a named preset. The factory registers the action for a single DeviceId
 * parameter. Execute acts only when the expanded targets hold exactly one entry with exactly one
 * item; any other shape returns without logging. A PtzException is caught and logged as a warning
 * with the device id and preset key.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.RuleActions
{
    internal sealed class GotoPresetRuleAction : RecorderRuleActionBase
    {
        private Recorder recorder;
        private string presetKey;
        private int priority;

        public GotoPresetRuleAction(IRuleEngine ruleEngine, Recorder recorder, string presetKey, int priority, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.recorder = recorder;
            this.presetKey = presetKey;
            this.priority = priority;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");

            // For example, a target list with one entry holding two device ids passes this check
            // but fails the next one, so no preset is requested.
            if (expandedActionTargets.Count != 1)
                return;

            var items = expandedActionTargets[0];
            if (items.TargetItems.Count != 1)
                return;

            var deviceId = items.TargetItems[0];
            try
            {
                RuleEngine.Logger.LogInformation("GotoPresetAction, deviceId={DeviceId}, presetKey={PresetKey}", deviceId, presetKey);
                recorder.PtzProvider.GotoPreset(deviceId, priority, presetKey, null, recorder.RecorderCallContextInfo.LocationIPAddress);
            }
            catch (PtzException pex)
            {
                RuleEngine.Logger.LogWarning("Failed to set preset on device. DeviceId: {DeviceId}, presetKey={PresetKey}; Exception: {Exception}", deviceId, presetKey, pex);
            }
        }
    }
}
