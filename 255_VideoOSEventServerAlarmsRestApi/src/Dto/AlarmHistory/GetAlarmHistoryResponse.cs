/*
 * Paged response that carries alarm history entries under "array", beside the paging fields
 * inherited from PagedResponse.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmHistory
{
    public class GetAlarmHistoryResponse : PagedResponse
    {
        /// <summary>
        ///   A collection of alarm updates 
        /// </summary>
        [JsonProperty("array", Required = Required.Always)]
        public AlarmUpdatesDto[] Array { get; set; }
    }
}
