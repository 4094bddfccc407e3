/*
 * Binds a driver command request made of a command name, a parameter string and an integer
 * timeout, all of which Newtonsoft requires.
 */
using Newtonsoft.Json;

namespace VideoOS.GatewayService.DataModels
{
    public class DriverCommandData
    {
        /*
          {
             "command" : "stop",
             "parameter" : "yyy",
             "timeout" : 5
          }
         */
        [JsonProperty(Required = Required.Always)]
        public string Command { get; set; } = string.Empty;

        /// <summary>
        /// The empty-string defaults only matter for objects built in code, because deserialization
        /// fails on a missing or null value.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string Parameter { get; set; } = string.Empty;

        [JsonProperty(Required = Required.Always)]
        public int Timeout { get; set; }
    }
}
