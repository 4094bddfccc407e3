using System;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Defines a rule that was triggered by a analytics event. For example a privacy
    /// masking rule or an activity detection.
    /// </summary>
    public class AnalyticsRule
    {
        /// <summary>
        /// The unique identifier of the rule.
        /// </summary>
        [JsonProperty("id", Required = Required.Default)]
        public Guid ID { get; set; }

        /// <summary>
        /// The name of the rule.
        /// </summary>
        [JsonProperty("name", Required = Required.Default)]
        public string Name { get; set; }

        /// <summary>
        /// The type of the rule. For example:
        /// - Activity
        /// - Privacy mask
        /// </summary>
        [JsonProperty("type", Required = Required.Default)]
        public string Type { get; set; }

        /// <summary>
        /// The list of polygons associated with the rule.
        /// </summary>
        [JsonProperty("polygons", Required = Required.Default)]
        public AnalyticsPolygon[] Polygons { get; set; }
    }
}
