/*
 * Creates and runs a rule action that asks the edge storage manager to fetch recordings from each
 * targeted device's own storage into this recorder. The factory reads an integer
 * RetrieveSecondsBefore parameter and a delay from the action XML, and records the id of the rule
 * that owns the sub-rule. On execution, the action resolves each target device, its primary
 * recording stream and its hardware. It then registers one retrieval job per device, covering a
 * time window built around the trigger time.
 */
using System;
using System.Globalization;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.RetrieveEdgeStorageRecording", "CF47BDC9-DDCE-4E2F-BE2D-2A5AA730262B", ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceEdgeRetrievalRuleActionFactory : RuleActionFactoryBase
    {
        public DeviceEdgeRetrievalRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider) { }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            if (subRule == null)
                throw new ArgumentNullException("subRule");

            var retrieveSecondsBeforeParm = GetActionParameterByName(actionNode, "RetrieveSecondsBefore");
            if (retrieveSecondsBeforeParm == null)
                throw new RuleConfigurationException("RetrieveSecondsBefore parameter for DeviceEdgeRetrieval action was not found");

            // Parsing uses the invariant culture with NumberStyles.Integer, which accepts a
            // leading sign and surrounding whitespace but not group separators or decimals. For
            // example, "-30" parses to -30, while "1,000" fails and throws
            // RuleConfigurationException.
            if (!Int32.TryParse(retrieveSecondsBeforeParm.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var retrieveSecondsBefore))
                throw new RuleConfigurationException("Unable to parse RetrieveSecondsBefore parameter for DeviceEdgeRetrieval action");

            var delay = ParseDelay(actionNode);

            var ruleEngine = ruleActionDataProvider.RuleEngine;
            // The delay goes to the base class, and Execute reads it back through Delay to set the
            // end of the retrieval window.
            return new DeviceEdgeRetrievalRuleAction(ruleEngine, subRule.ParentRule.ID, retrieveSecondsBefore, delay);
        }
    }

    /// <summary>
    /// Initiates edge storage retrieval for a device from the device's edge storage to this recording server.
    /// </summary>
    internal sealed class DeviceEdgeRetrievalRuleAction : RecorderRuleActionBase
    {
        private Guid sourceRuleId;
        private int retrieveSecondsBefore;

        public DeviceEdgeRetrievalRuleAction(IRuleEngine ruleEngine, Guid sourceRuleId, int retrieveSecondsBefore, TimeSpan delay) : base(ruleEngine, delay)
        {
            this.sourceRuleId = sourceRuleId;
            this.retrieveSecondsBefore = retrieveSecondsBefore;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException(nameof(expandedActionTargets));
            if (triggerEvent == null)
                throw new ArgumentNullException(nameof(triggerEvent));

            RuleEngine.Logger.LogInformation("DeviceEdgeRetrievalRuleAction trigged, Executing action. retrieveTimeSpan={RetrieveTimeSpan} sourceRuleId={SourceRuleId} sourceId={SourceId}", retrieveSecondsBefore, sourceRuleId, triggerEvent.SourceId);

            foreach (var target in expandedActionTargets)
            {
                if (target.TargetType == ActionTargetType.DeviceOrDeviceGroup)
                {
                    foreach (var targetGuid in target.TargetItems)
                    {
                        // A failed lookup at any of the three steps logs a warning and skips only
                        // that device, so the remaining targets still get their jobs.
                        var device = Recorder.Instance.Engine.DriverManager.GetDeviceInstance(targetGuid);
                        if (device == null)
                        {
                            RuleEngine.Logger.LogWarning("Device not found by edge storage retrieve action. Device Id: {DeviceId}", targetGuid);
                            continue;
                        }

                        var recordingStreamHwid = device.MediaStreamHandler.PrimaryRecordingStreamHwid;
                        if (recordingStreamHwid == null)
                        {
                            RuleEngine.Logger.LogWarning("Recording stream not found for device by edge storage retrieve action. Device Id: {DeviceId}", targetGuid);
                            continue;
                        }

                        var hardware = device.Hardware;
                        if (hardware == null)
                        {
                            RuleEngine.Logger.LogWarning("Hardware not found on device by edge storage retrieve action. Device Id: {DeviceId}", targetGuid);
                            continue;
                        }

                        // The window start is the trigger time plus retrieveSecondsBefore seconds,
                        // with the value added as given: a trigger at 12:00:00 with -30 starts at
                        // 11:59:30. The end adds the delay truncated to whole seconds, so a 90.7
                        // second delay ends the window at 12:01:30.
                        var startTime = triggerEvent.Time.AddSeconds(retrieveSecondsBefore);
                        var endTime = triggerEvent.Time.AddSeconds((int)Delay.TotalSeconds);
                        VideoOS.Recorder.EdgeStorage.EdgeStorageManager.Instance.TryRegisterJob(hardware.Id, targetGuid, recordingStreamHwid, startTime, endTime, true);
                    }
                }
            }
        }
    }
}
