/*
 * Body for changing alarm settings. It leaves out logsRetentionPeriodDays, and all three remaining
 * keys are required, so a partial update fails to deserialize.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSettings
{
    public class PatchAlarmSettingsBody
    {
        [JsonProperty("closedAlarmsRetentionPeriodDays", Required = Required.Always)]
        public int ClosedAlarmsRetentionPeriodDays { get; set; }
        
        [JsonProperty("otherAlarmsRetentionPeriodDays", Required = Required.Always)]
        public int OtherAlarmsRetentionPeriodDays { get; set; }
        
        [JsonProperty("traceEnabled", Required = Required.Always)]
        public bool TraceEnabled { get; set; }
    }
}
