using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Defines a point in image coordinates within an image surface. For example,
    /// a point on the outline of a detected face.
    /// </summary>
    public class AnalyticsPoint
    {
        /// <summary>
        /// The distance in pixels along the x-axis from the left edge of the image.
        /// </summary>
        [JsonProperty("x", Required = Required.Default)]
        public double X { get; set; }

        /// <summary>
        /// The distance in pixels along the y-axis from the top edge of the image.
        /// </summary>
        [JsonProperty("y", Required = Required.Default)]
        public double Y { get; set; }
    }
}
