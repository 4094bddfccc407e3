/*
 * A full alarm disable record that adds a required Id and the enabled event types to the fields
 * inherited from SimpleAlarmDisableDto.
 */
using System;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDisables
{
    [ModelName("AlarmDisable")]
    public class AlarmDisableDto : SimpleAlarmDisableDto
    {
        [JsonProperty("id", Required = Required.Always)]
        public Guid Id { get; set; }

        [JsonProperty("enabledEventTypes", Required = Required.Always)]
        public Guid[] EnabledEventTypes { get; set; }
    }
}
