/*
 * Moves every targeted device to its default preset. Execute walks the device-type targets and,
 * for each device id, calls PtzProvider.GotoPreset with the action's priority, an empty preset
 * key, no client hash and the recorder's location address. A PtzException on one device is logged
 * as a warning and the loop continues with the next device; other exceptions end the call.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.RuleActions
{
    internal sealed class GotoDefaultPresetRuleAction : RecorderRuleActionBase
    {
        private Recorder recorder;
        /// <summary>
        /// Parsed by the factory from the action node and passed to GotoPreset for each device.
        /// </summary>
        private int priority;

        public GotoDefaultPresetRuleAction(IRuleEngine ruleEngine, Recorder recorder, int priority, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.recorder = recorder;
            this.priority = priority;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");

            foreach (ActionTarget ad in expandedActionTargets)
            {
                if (ad.TargetType != ActionTargetType.Device)
                    continue;
                foreach (Guid deviceId in ad.TargetItems)
                {
                    try
                    {
                        RuleEngine.Logger.LogInformation("GotoDefaultPresetAction, deviceId={DeviceId}", deviceId);
                        recorder.PtzProvider.GotoPreset(
                                deviceId,
                                priority,
                                string.Empty, // Empty string gets the DeviceManager to look for default preset
                                null, // No clientHash
                                recorder.RecorderCallContextInfo.LocationIPAddress);
                    }
                    catch (PtzException pex)
                    {
                        RuleEngine.Logger.LogWarning("Failed to set default preset on device. DeviceId: {DeviceId}; Exception: {Exception}", deviceId, pex);
                    }
                }
            }
        }
    }
}
