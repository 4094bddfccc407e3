/*
 * Holds the enabled alarm list columns as AlarmListColumn values under the required
 * "enabledColumns" key.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmManagerColumns
{
    [ModelName("AlarmManagerColumns")]
    public class AlarmManagerColumnsDto
    {
        [JsonProperty("enabledColumns", Required = Required.Always)]
        public AlarmListColumn[] EnabledColumns { get; set; }
    }
}
