/*
 * Stops each targeted device that has a running instance and is enabled, unblocked and currently
 * started. Device ids come only from device-type targets. The state checks and Engine.StopDevice
 * run under a lock on the device instance, the same lock DeviceStartRuleAction takes, so a start
 * and a stop of one device cannot interleave. There is no read-only or licence check here.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.RuleActions
{
    internal sealed class DeviceStopRuleAction : RecorderRuleActionBase
    {
        private Recorder _recorder;


        public DeviceStopRuleAction(IRuleEngine ruleEngine, Recorder recorder) : base(ruleEngine)
        {
            _recorder = recorder;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            RuleEngine.Logger.LogInformation("DeviceStopRuleAction trigged, Executing action.startdevice, sourceId={SourceId}", triggerEvent.SourceId);

            foreach (ActionTarget ad in expandedActionTargets)
            {
                if (ad.TargetType != ActionTargetType.Device)
                    continue;
                foreach (Guid deviceId in ad.TargetItems)
                {
                    var dev = _recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
                    if (dev == null)
                        continue;

                    lock (dev)
                    {
                        // Disabled, blocked or already stopped devices are skipped without
                        // logging.
                        if (!dev.Enabled || dev.Blocked)
                        {
                            continue;
                        }

                        if (!dev.IsStarted)
                        {
                            continue;
                        }

                        RuleEngine.Logger.LogInformation("Device is started - stop the device. DeviceId: {DeviceId}", dev.Id);

                        // A DriverNotLoadedException is swallowed and the loop moves on; any other
                        // exception ends Execute for all remaining devices.
                        try
                        {
                            _recorder.Engine.StopDevice(dev);
                        }
                        catch (DriverNotLoadedException)
                        {
                            continue;
                        }
                    }
                }
            }
        }
    }
}
