/*
 * Paged list of priorities with their notification settings under "array", plus the paging fields
 * from PagedResponse.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority
{
    public class GetAlarmPrioritiesResponse :  PagedResponse
    {
        /// <summary>
        /// Query alarm priorities
        /// </summary>
        [JsonProperty("array", Required = Required.Always)]
        public AlarmPriorityConfigDto[] Array { get; set; }
    }
}
