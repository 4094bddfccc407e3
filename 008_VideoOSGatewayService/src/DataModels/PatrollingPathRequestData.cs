/*
 * Binds a patrolling request whose body nests a path object that holds a type string and an id
 * string.
 */
using Newtonsoft.Json;

namespace VideoOS.GatewayService.DataModels
{
    public class PatrollingPathRequestData
    {
        /*
         {
             "patrollingPath":
             {
                "type" : "patrollingProfile",
                "id" : guid,
            }
        }
         */
        [JsonProperty(Required = Required.Always)]
        public JsonPath PatrollingPath { get; set; }
    }

    public class JsonPath
    {
        [JsonProperty(Required = Required.Always)]
        public string type { get; set; }

        /// <summary>
        /// The id is kept as a string, so deserialization checks only that it is present and not
        /// null, not that it is a well-formed GUID.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string id { get; set; }
    }
}
