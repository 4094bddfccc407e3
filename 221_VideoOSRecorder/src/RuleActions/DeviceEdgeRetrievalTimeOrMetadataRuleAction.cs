/*
 * Turns a rule action configuration into a job that pulls recordings for a time window from device
 * edge storage. The factory reads the TimeRange parameter once. A fixed daily window is parsed up
 * front, while the literal "UseMetadata" leaves the window null so that each trigger must supply
 * its own. On execution the action first resolves a concrete start and end, then walks the
 * expanded targets and registers one retrieval job per device that has a primary recording stream
 * and hardware. A trigger whose window cannot be resolved is logged and dropped without touching
 * any device.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Rules.Adapters.XmlHelper;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Defines a factory that creates edge storage retrieval actions for rules.
    /// </summary>
    [RuleActionFactory("VideoOS.RetrieveEdgeStorageRecordingTimeOrMetadata", "8BD18946-9F8F-4B0F-A62C-CD6EC00AF3EE", ActionTargetType.DeviceIds, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceEdgeRetrievalTimeOrMetadataRuleActionFactory : RuleActionFactoryBase
    {
        public DeviceEdgeRetrievalTimeOrMetadataRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }
        /// <summary>
        /// Throws RuleConfigurationException when the TimeRange parameter is absent, so a
        /// misconfigured rule fails when it is loaded rather than on every trigger. The parsed
        /// delay goes to the base class together with the rule ID.
        /// </summary>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            if (subRule == null)
                throw new ArgumentNullException(nameof(subRule));
            XmlNode timeRangeNode = GetActionParameterByName(actionNode, "TimeRange");
            if (timeRangeNode == null)
                throw new RuleConfigurationException(string.Format(CultureInfo.InvariantCulture, "Time range parameter for '{0}' action was not found", typeof(DeviceEdgeRetrievalTimeOrMetadataRuleAction).Name));
            DateTimeRange timeRange = null;
            // Do not parse for Metadata mode, worker will load on demand
            if (timeRangeNode.InnerText != "UseMetadata")
            {
                var times = VideoOS.Common.Integration.Rule.RuleXmlHelper.TimesRangeToDateTimes(timeRangeNode.InnerText);
                // Only the time-of-day parts of these values are used later, so any date component
                // they carry has no effect.
                timeRange = new DateTimeRange { StartTime = times.StartTime, EndTime = times.EndTime };
            }

            // Read the delay interval
            TimeSpan delay = ParseDelay(actionNode);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new DeviceEdgeRetrievalTimeOrMetadataRuleAction(ruleEngine, subRule.ParentRule.ID, timeRange, delay);
        }
    }

    /// <summary>
    /// This action will register edge storage retrieval jobs for the target devices
    /// </summary>
    internal sealed class DeviceEdgeRetrievalTimeOrMetadataRuleAction : RecorderRuleActionBase
    {
        /// <summary>
        /// ID of the rule that owns this action; here it is only written to the log.
        /// </summary>
        Guid sourceRuleId;
        /// <summary>
        /// Null selects the metadata path, where each trigger's "TimeRange" metadata supplies the
        /// window; otherwise this is a daily window of which only the time of day counts.
        /// </summary>
        DateTimeRange timeRange;

        public DeviceEdgeRetrievalTimeOrMetadataRuleAction(IRuleEngine ruleEngine, Guid sourceRuleId, DateTimeRange timeRange, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.sourceRuleId = sourceRuleId;
            this.timeRange = timeRange;
        }

        /// <summary>
        /// Both arguments are checked before logging, so a null trigger raises
        /// ArgumentNullException rather than failing inside the log call.
        /// </summary>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException(nameof(expandedActionTargets));
            if (triggerEvent == null)
                throw new ArgumentNullException(nameof(triggerEvent));

            RuleEngine.Logger.LogInformation("DeviceEdgeRetrievalTimeOrMetadata trigged, Executing action. timeRange={TimeRange} sourceRuleId={SourceRuleId} sourceId={SourceId}", timeRange != null ? timeRange.ToString() : "null", sourceRuleId, triggerEvent.SourceId);

            DateTime startTime;
            DateTime endTime;
            // When no window can be resolved, no device is processed; the warning has already been
            // logged by ResolveTimeRange.
            if (!ResolveTimeRange(triggerEvent, out startTime, out endTime))
            {
                return;
            }
            ProcessActionTargets(expandedActionTargets, startTime, endTime);
        }

        /// <summary>
        /// Produces the window for one trigger. It returns false only on the metadata path; the
        /// configured-window path always returns true.
        /// </summary>
        private bool ResolveTimeRange(TriggerEvent triggerEvent, out DateTime startTime, out DateTime endTime)
        {
            startTime = DateTime.MinValue;
            endTime = DateTime.MinValue;
            if (timeRange == null)
            {
                string metadata = "null";
                EventMetaData timeRangeMetadata;
                // The metadata value is read as XML. Elements named startTime and endTime are
                // matched case-insensitively at any depth, and each must hold a round-trip ("o")
                // timestamp.
                if (triggerEvent.MetaData.TryGetValue("TimeRange", out timeRangeMetadata) && timeRangeMetadata != null)
                {
                    metadata = timeRangeMetadata.Value;
                    using (var stringReader = new StringReader(metadata))
                    using (var reader = new XmlTextReader(stringReader))
                    {
                        // DTD declarations are ignored and no resolver is set, so external
                        // references in the metadata XML are not followed.
                        reader.DtdProcessing = DtdProcessing.Ignore;
                        reader.XmlResolver = null;
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                var name = reader.Name;
                                if (string.Equals(name, "startTime", StringComparison.OrdinalIgnoreCase))
                                {
                                    // A value without an offset is taken as UTC, and one with an
                                    // offset is converted to UTC; for example 10:00 at +02:00
                                    // becomes 08:00. If an element is repeated, the later value
                                    // overwrites the earlier one.
                                    if (!DateTime.TryParseExact(reader.ReadString(), "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out startTime))
                                        startTime = DateTime.MinValue;
                                }
                                else if (string.Equals(name, "endTime", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!DateTime.TryParseExact(reader.ReadString(), "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out endTime))
                                        endTime = DateTime.MinValue;
                                }
                            }
                        }
                    }
                }
                // DateTime.MinValue marks a bound that is missing or could not be parsed, so
                // losing either bound rejects the trigger. The log then shows the raw metadata, or
                // "null" when there was none.
                if (startTime == DateTime.MinValue || endTime == DateTime.MinValue)
                {
                    RuleEngine.Logger.LogWarning("TimeRange Metadata not valid for edge storage retrieve action. Metadata: {Metadata}", metadata);
                    return false;
                }
            }
            else
            {
                // The configured window is placed relative to the trigger's local date, and the
                // following steps pick the most recently completed occurrence of it.
                DateTime time = triggerEvent.Time.ToLocalTime();
                startTime = time.Date + timeRange.StartTime.TimeOfDay;
                endTime = time.Date + timeRange.EndTime.TimeOfDay;
                // If the trigger comes before today's end time, today's window has not finished,
                // so both bounds move back a day. Example: for a window of 08:00–17:00, a trigger
                // at 12:00 gives yesterday 08:00–17:00, and a trigger at 18:00 gives today
                // 08:00–17:00.
                if (time.TimeOfDay < timeRange.EndTime.TimeOfDay)
                {
                    endTime = endTime.AddDays(-1);
                    startTime = startTime.AddDays(-1);
                }
                // A window that crosses midnight, or has equal bounds, gets its start moved to the
                // previous day. Example: 22:00–06:00 triggered at 07:00 gives yesterday 22:00 to
                // today 06:00. Equal bounds such as 00:00–00:00 become a full 24 hours ending at
                // the end bound.
                if (startTime >= endTime)
                {
                    startTime = startTime.AddDays(-1);
                }
            }
            return true;
        }

        /// <summary>
        /// Only DeviceIds targets are handled. Each device is looked up through the global Recorder
        /// instance, not through the factory's data provider.
        /// </summary>
        private void ProcessActionTargets(ActionTargetCollection expandedActionTargets, DateTime startTime, DateTime endTime)
        {
            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType != ActionTargetType.DeviceIds)
                    continue;

                foreach (Guid deviceId in actionTarget.TargetItems)
                {
                    // A device is skipped with a warning when it is unknown, has no primary
                    // recording stream, or has no hardware; the remaining devices are still
                    // processed.
                    var device = Recorder.Instance.Engine.DriverManager.GetDeviceInstance(deviceId);
                    if (device == null)
                    {
                        RuleEngine.Logger.LogWarning("Device not found by edge storage retrieve action. Device Id: {DeviceId}", deviceId);
                        continue;
                    }
                    var hwid = device.MediaStreamHandler.PrimaryRecordingStreamHwid;
                    if (hwid == null)
                    {
                        RuleEngine.Logger.LogWarning("Recording stream not found for device by edge storage retrieve action. Device Id: {DeviceId}", deviceId);
                        continue;
                    }

                    var hardware = device.Hardware;
                    if (hardware == null)
                    {
                        RuleEngine.Logger.LogWarning("Hardware not found on device by edge storage retrieve action. Device Id: {DeviceId}", deviceId);
                        continue;
                    }
                    // The result of TryRegisterJob is not checked, so a rejected registration
                    // produces no log entry here.
                    EdgeStorage.EdgeStorageManager.Instance.TryRegisterJob(hardware.Id, deviceId, hwid, startTime, endTime, true);
                }
            }
        }
    }
}
