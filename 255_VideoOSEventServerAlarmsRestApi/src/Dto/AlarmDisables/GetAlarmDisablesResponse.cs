using System;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDisables
{
    /// <summary>
    /// Paged list of alarm disables.
    /// </summary>
    public class GetAlarmDisablesResponse : PagedResponse
    {
        /// <summary>
        /// A collection of alarm disable settings 
        /// </summary>
        [JsonProperty("array", Required = Required.Always)]
        public AlarmDisableDto[] Array { get; set; }
    }
}
