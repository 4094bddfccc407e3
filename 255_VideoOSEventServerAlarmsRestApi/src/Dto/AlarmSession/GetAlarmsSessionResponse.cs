/*
 * Describes the changes in an alarm session as alarms updated, added and deleted, wrapped under a
 * required "data" key.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using VideoOS.EventServer.Alarms.RestApi.Dto.Alarm;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSession
{
    public class GetAlarmsSessionResponse
    {
        [JsonProperty("data", Required = Required.Always)]
        public GetAlarmsSessionResponseData Data { get; set; }
    }
    
    public class GetAlarmsSessionResponseData
    {
        /// <summary>
        /// Updated and Added carry full AlarmDto objects, while Deleted holds only alarm ids.
        /// </summary>
        [JsonProperty("updatedInSession", Required = Required.Always)]
        public IEnumerable<AlarmDto> Updated { get; set; }
        /// <summary>
        /// Deleted and Added start empty, so they serialize as [] when nothing sets them.
        /// </summary>
        [JsonProperty("deletedFromSession", Required = Required.Always)]
        public IEnumerable<System.Guid> Deleted { get; set; } = Enumerable.Empty<System.Guid>();
        [JsonProperty("addedToSession", Required = Required.Always)]
        public IEnumerable<AlarmDto> Added { get; set; } = new List<AlarmDto>();
    }
}
