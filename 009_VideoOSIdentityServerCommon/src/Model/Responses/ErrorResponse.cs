using System.Collections.Generic;
using Newtonsoft.Json;

// This will be returned mostly when 400's error are returned. These 400's are mostly from validation of property errors. 
// 
// For Example: bad request occurs when validating properties or invalid claims.

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// Every property is optional on the wire; any of them may stay null after deserialization.
    /// </summary>
    public class ErrorResponse
    {
        // summary error message for the caller
        public IReadOnlyDictionary<string, string[]> Errors { get; set; }

        // Standard error message
        public string Error { get; set; }

        // Error codes
        [JsonProperty("error_code")]
        public string Code { get; set; }

        // extensions 
        [JsonProperty("extensions")]
        public IReadOnlyDictionary<string, object> Extensions { get; set; }
    }
}
