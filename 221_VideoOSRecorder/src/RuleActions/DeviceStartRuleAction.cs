/*
 * Starts each targeted device that has a running instance and is writable, enabled, unblocked, not
 * yet started and licensed. For every device id from device-type targets, it fetches the instance
 * and skips read-only hardware. Then, under a lock on the instance, it rechecks the device state,
 * verifies the license and calls Engine.StartDevice. A licence or driver failure only logs and
 * moves on to the next device.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.RuleActions
{
    internal sealed class DeviceStartRuleAction : RecorderRuleActionBase
    {
        private Recorder _recorder;

        public DeviceStartRuleAction(IRuleEngine ruleEngine, Recorder recorder) : base(ruleEngine)
        {
            _recorder = recorder;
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
                    var dev = _recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
                    if (dev == null)
                        continue;

                    if (dev.Hardware.IsReadOnly)
                    {
                        RuleEngine.Logger.LogInformation("Skipped starting device. Hardware is read-only. DeviceId: {DeviceId}", dev.Id);
                        continue;
                    }

                    // Locking the instance serialises this check-then-start with other code that
                    // locks the same object, such as DeviceStopRuleAction, so the state read below
                    // cannot change before StartDevice runs.
                    lock (dev)
                    {
                        // Disabled or blocked devices are skipped without a log entry.
                        if (!dev.Enabled || dev.Blocked)
                        {
                            continue;
                        }

                        if (dev.IsStarted)
                        {
                            RuleEngine.Logger.LogInformation("Device already started. DeviceId: {DeviceId}", dev.Id);
                            continue;
                        }

                        RuleEngine.Logger.LogInformation("Starting device. DeviceId: {DeviceId}", dev.Id);

                        try
                        {
                            // The licence decision comes through the exception: a LicenseException
                            // logs a warning on the recorder logger plus an info entry, then skips
                            // this device.
                            _recorder.LicenseManager.IsDeviceLicensed(dev.Hardware.RetrieveDefinitionMacAddress(), dev.Id);
                        }
                        catch (VideoOS.Licensing.LicenseException lex)
                        {
                            _recorder.Logger.LogWarning("Device not licensed. Id: {0}; Error: {1}", dev.Id, lex.Message);
                            RuleEngine.Logger.LogInformation("Device is not licensed. DeviceId: {DeviceId}", dev.Id);
                            continue;
                        }

                        try
                        {
                            // A DriverNotLoadedException skips only this device; any other
                            // exception releases the lock and ends the whole Execute call.
                            _recorder.Engine.StartDevice(dev);
                        }
                        catch (DriverNotLoadedException dnle)
                        {
                            RuleEngine.Logger.LogInformation("Failed to start device. DeviceId: {DeviceId}; Message: {Message}", dev.Id, dnle.Message);
                            continue;
                        }
                    }
                }
            }
        }
    }
}
