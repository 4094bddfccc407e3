/*
 * Session request body with required arrays of filter conditions and sort rules; either array may
 * be empty but not absent.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSession
{
    public class PostAlarmSessionBody
    {
        [JsonProperty("filterBy", Required = Required.Always)]
        public AlarmSessionFilter[] FilterBy { get; set; }

        [JsonProperty("orderBy", Required = Required.Always)]
        public AlarmSessionOrderBy[] OrderBy { get; set; }
    }
}
