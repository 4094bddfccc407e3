/*
 * Paged response that lists alarm messages as plain strings under "array", plus the paging fields
 * inherited from PagedResponse.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmMessages
{    
    public class GetAlarmMessagesResponse : PagedResponse
    {
        /// <summary>
        /// A collection of alarm messages 
        /// </summary>
        [JsonProperty("array", Required = Required.Always)]
        public string[] Array { get; set; }
    }
}
