using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Defines the vendor that produced the analytics event.
    /// </summary>
    public class AnalyticsVendor
    {
        /// <summary>
        /// The name of the vendor.
        /// </summary>
        [JsonProperty("name", Required = Required.Default)]
        public string Name { get; set; }

        /// <summary>
        /// Custom data produced by the specified vendor.
        /// </summary>
        [JsonProperty("customData", Required = Required.Default)]
        public string CustomData { get; set; }
    }
}
