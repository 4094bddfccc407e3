using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmAuthorizedRoles
{
    /// <summary>
    /// Wraps the roles allowed to read one alarm under a required "data" field.
    /// </summary>
    public class GetAlarmAuthorizedRolesResponse
    {
        /// <summary>
        /// The requested alarmAuthorizedRoles. Null when unable to request the requested alarmAuthorizedRoles
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public AlarmAuthorizedRolesDto Data { get; set; }
    }
}
