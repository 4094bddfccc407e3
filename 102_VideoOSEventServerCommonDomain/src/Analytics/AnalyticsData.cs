using System;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.Domain.Validators;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Analytics-event data excluding image snapshots.
    /// </summary>
    public class AnalyticsDataWithoutSnapshots
    {
        /// <summary>
        /// Optional description of the Analytics data. For example,
        /// if an Analytics event represents an access control decision,
        /// the description could be "Access granted".
        /// </summary>
        [JsonProperty("description", Required = Required.Default)]
        public string Description { get; set; }

        /// <summary>
        /// Starting time of the analytics event in UTC format.
        /// </summary>
        [JsonProperty("startTime", Required = Required.Default)]
        [DateTimeValidation]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// The ending time of the analytics event in UTC format.
        /// </summary>
        [JsonProperty("endTime", Required = Required.Default)]
        [DateTimeValidation]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Optional hint to the client on where the Analytics data should be located. It can be either:
        /// - "local", which means a camera or recording server.
        /// - "cloud", meaning this service.
        /// If not specified then there are no hints as to where the Analytics data is.
        /// </summary>
        [JsonProperty("location", Required = Required.Default)]
        public string Location { get; set; }

        /// <summary>
        /// The number of times the Analytics data has been updated.
        /// </summary>
        [JsonProperty("count", Required = Required.Default)]
        public uint Count { get; set; }

        /// <summary>
        /// Collection of rules that were triggered by the analytics event.
        /// </summary>
        [JsonProperty("rules", Required = Required.Default)]
        public AnalyticsRule[] Rules { get; set; }

        /// <summary>
        /// Collection of objects that were detected by the analytics event.
        /// </summary>
        [JsonProperty("objects", Required = Required.Default)]
        public AnalyticsObject[] Objects { get; set; }

        /// <summary>
        /// Collection of references to other analytics events that are part of the same evidence.
        /// </summary>
        [JsonProperty("references", Required = Required.Default)]
        public string[] References { get; set; }

        /// <summary>
        /// Information about the vendor that produced the analytics event.
        /// </summary>
        [JsonProperty("vendor", Required = Required.Default)]
        public AnalyticsVendor Vendor { get; set; }
    }

    /// <summary>
    /// Analytics-event data including image snapshots.
    /// </summary>
    public class AnalyticsData : AnalyticsDataWithoutSnapshots
    {
        /// <summary>
        /// Optional image snapshots associated with the analytics event.
        /// </summary>
        [JsonProperty("snapshots", Required = Required.Default)]
        public AnalyticsSnapshot[] Snapshots { get; set; }
    }
}
