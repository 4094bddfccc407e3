/*
 * Alarm retention and tracing settings exposed by the API, with every key required in JSON.
 */
using System;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSettings
{
    [ModelName("AlarmSettings")]
    public class AlarmSettingsDto
    {
        /// <summary>
        /// Defaults to -1, so a new instance still writes -1 for this required key.
        /// </summary>
        [Obsolete("Field no longer used since 24.1 and has invalid value. Kept only for API backward compatibility")]
        [JsonProperty("logsRetentionPeriodDays", Required = Required.Always)]
        public int LogsRetentionPeriodDays { get; set; } = -1;

        /// <summary>
        /// Retention periods are counts of days, kept as plain ints with no range check here.
        /// </summary>
        [JsonProperty("closedAlarmsRetentionPeriodDays", Required = Required.Always)]
        public int ClosedAlarmsRetentionPeriodDays { get; set; }

        [JsonProperty("otherAlarmsRetentionPeriodDays", Required = Required.Always)]
        public int OtherAlarmsRetentionPeriodDays { get; set; }

        [JsonProperty("traceEnabled", Required = Required.Always)]
        public bool TraceEnabled { get; set; }
    }
}
