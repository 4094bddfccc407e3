/*
 * Paged list of analytics snapshots under "array", using the platform's AnalyticsSnapshot type
 * directly, plus the paging fields from PagedResponse.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSnapshot
{    

    public class GetAlarmSnapshotsResponse : PagedResponse
    {
        /// <summary>
        /// A collection of alarm snapshots
        /// </summary>
        [JsonProperty("array", Required = Required.Always)]
        public Platform.EventsData.AnalyticsSnapshot[] Array { get; set; }
    }
}
