/*
 * Holds the display name placed in an alarm's assignedTo field; the converters create it only for
 * a non-empty name.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm
{
    [ModelName("AlarmAssignation")]
    public class AlarmAssignationDto
    {
        [JsonProperty("displayName", Required = Required.Always)]
        public string DisplayName { get; set; }
    }
}
