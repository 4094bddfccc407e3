using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Defines a polygon in image coordinates that represents an outline of an detected
    /// object such as a face or a non-standard vehicle. This polygon can also be used
    /// to represent an activity or privacy zone in a video client together with an
    /// image snapshot. The color fields provide hints to the client on the desired
    /// shape color and fill color of the polygon.
    /// </summary>
    public class AnalyticsPolygon
    {
        /// <summary>
        /// Whether this is a closed shape or not.
        /// </summary>
        [JsonProperty("closed", Required = Required.Default)]
        public bool Closed { get; set; }

        /// <summary>
        /// The color used to display the shape.
        /// </summary>
        [JsonProperty("color", Required = Required.Default)]
        public AnalyticsColor Color { get; set; }

        /// <summary>
        /// The color used to display the shape fill.
        /// </summary>
        [JsonProperty("fillColor", Required = Required.Default)]
        public AnalyticsColor FillColor { get; set; }

        /// <summary>
        /// The points defining the shape.
        /// </summary>
        [JsonProperty("points", Required = Required.Default)]
        public AnalyticsPoint[] Points { get; set; }
    }
}
