using System;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Defines an object that was detected by an analytics event.
    /// </summary>
    public class AnalyticsObject
    {
        /// <summary>
        /// Unique identifier of the detected object.
        /// </summary>
        [JsonProperty("id", Required = Required.Default)]
        public Guid ID { get; set; }

        /// <summary>
        /// Name associated with the detected object.
        /// </summary>
        [JsonProperty("name", Required = Required.Default)]
        public string Name { get; set; }

        /// <summary>
        /// Type of detected object. One or more custom strings describing the object.
        /// Valid examples are 'car' and ' license plate'.
        /// </summary>
        [JsonProperty("type", Required = Required.Default)]
        public string Type { get; set; }

        /// <summary>
        /// Optional description of the object. For example,
        /// the description of a face could be the person's name and role.
        /// </summary>
        [JsonProperty("description", Required = Required.Default)]
        public string Description { get; set; }

        /// <summary>
        /// The confidence (0-1) that the identified object is correct.
        /// </summary>
        [JsonProperty("confidence", Required = Required.Default)]
        public double Confidence { get; set; }

        /// <summary>
        /// Value associated with the object. For example, the value of a license plate.
        /// </summary>
        [JsonProperty("value", Required = Required.Default)]
        public string Value { get; set; }

        /// <summary>
        /// Whether this object triggered an alarm.
        /// </summary>
        [JsonProperty("alarmTrigger", Required = Required.Default)]
        public bool AlarmTrigger { get; set; }

        /// <summary>
        /// Whether this object no longer will be included in an Analytics event.
        /// </summary>
        [JsonProperty("removed", Required = Required.Default)]
        public bool Removed { get; set; }

        /// <summary>
        /// [DEPRECATED hint to the client on what color to visualize the detected object. Valid options are:
        /// - 'red'
        /// - 'green'
        /// - 'orange'
        /// Instead use the 'Color' in 'AnalyticsBoundingBox' or 'AnalyticsPolygon'.
        /// </summary>
        [JsonProperty("color", Required = Required.Default)]
        public string Color { get; set; }

        /// <summary>
        /// Size of detected object without unit.
        /// </summary>
        [JsonProperty("size", Required = Required.Default)]
        public double Size { get; set; }

        /// <summary>
        /// The unit in which the size is measured.
        /// </summary>
        [JsonProperty("sizeUnit", Required = Required.Default)]
        public string SizeUnit { get; set; }

        /// <summary>
        /// The bounding box of the detected object.
        /// </summary>
        [JsonProperty("boundingBox", Required = Required.Default)]
        public AnalyticsBoundingBox BoundingBox { get; set; }

        /// <summary>
        /// Polygon associated with the detected object. Describes, for example, the shape of an unknown object.
        /// </summary>
        [JsonProperty("polygon", Required = Required.Default)]
        public AnalyticsPolygon Polygon { get; set; }

        /// <summary>
        /// Motion vector including the speed the object is moving at.
        /// </summary>
        [JsonProperty("motion", Required = Required.Default)]
        public AnalyticsMotion Motion { get; set; }

        /// <summary>
        /// If specified, this holds the mask of an object detected by segmentation.
        /// </summary>
        [JsonProperty("mask", Required = Required.Default)]
        public byte[] Mask { get; set; }

        /// <summary>
        /// Optional custom data associated with the detected object.
        /// </summary>
        [JsonProperty("data", Required = Required.Default)]
        public string Data { get; set; }
    }
}
