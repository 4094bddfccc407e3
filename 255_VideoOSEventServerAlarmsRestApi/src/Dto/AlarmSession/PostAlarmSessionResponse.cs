/*
 * Inherits the filter and sort arrays and adds the session id under "id".
 */
using System;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSession
{
    public class PostAlarmSessionResponse : PostAlarmSessionBody
    {
        [JsonProperty("id", Required = Required.Always)]
        public Guid SessionId { get; set; }
    }
}
