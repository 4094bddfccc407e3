/*
 * Result of a command execution, nested under "data": a required executed flag and an optional
 * error message. Executed is a plain bool, so it reads false when never set.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class PostExecuteCommandResponse
    {
        [JsonProperty("data")]
        public ExecuteCommandResponse Data { get; set; }
    }

    public class ExecuteCommandResponse
    {
        [JsonProperty("executed", Required = Required.AllowNull)]
        public bool Executed  { get; set; }
        
        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
    }
}
