using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmAuthorizedRoles
{
    /// <summary>
    /// Alarm authorized roles
    /// </summary>
    [ModelName("AlarmAuthorizedRoles")]
    public class AlarmAuthorizedRolesDto
    {
        /// <summary>
        /// Lists roles that are explicitly authorized to read the alarm.
        /// </summary>
        [JsonProperty("canRead", Required = Required.Always)]
        public string[] CanRead { get; set; }
    }
}
