using System.Collections.Generic;
using Newtonsoft.Json;

namespace VideoOS.Shared.ServerAPI.ApiGatewayClient.Config
{

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ClassCollectionServerTask  
    {
        [JsonProperty("state", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string State { get; set; }
    
        [JsonProperty("cameras", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<Cameras> Cameras { get; set; }
    
        [JsonProperty("microphones", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<Microphones> Microphones { get; set; }
    
        [JsonProperty("speakers", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<Speakers> Speakers { get; set; }
    
        [JsonProperty("metadata", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<Metadata> Metadata { get; set; }
    
        [JsonProperty("inputEvents", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<InputEvents> InputEvents { get; set; }
    
        [JsonProperty("outputs", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<Outputs> Outputs { get; set; }
    
        [JsonProperty("storages", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<Storages> Storages { get; set; }
    
        [JsonProperty("recordingServers", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<RecordingServers> RecordingServers { get; set; }
    
        [JsonProperty("tasks", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<Tasks> Tasks { get; set; }
    
        [JsonExtensionData]
        public IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    
        private IDictionary<string, object> _additionalProperties;

    }

}
