using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Defines a rectangle in image coordinates that represents the bounding box of an detected object,
    /// for example a face or a license plate.
    /// </summary>
    public class AnalyticsBoundingBox
    {
        /// <summary>
        /// Distance in pixels from the top edge of the image to the bounding box' top edge.
        /// </summary>
        [JsonProperty("top", Required = Required.Default)]
        public double Top { get; set; }

        /// <summary>
        /// Distance in pixels from the left edge of the image to the bounding box' left edge.
        /// </summary>
        [JsonProperty("left", Required = Required.Default)]
        public double Left { get; set; }

        /// <summary>
        /// Distance in pixels from the top edge of the image to the bounding box' bottom edge.
        /// </summary>
        [JsonProperty("bottom", Required = Required.Default)]
        public double Bottom { get; set; }

        /// <summary>
        /// Distance in pixels from the left edge of the image to the bounding box' right edge.
        /// </summary>
        [JsonProperty("right", Required = Required.Default)]
        public double Right { get; set; }

        /// <summary>
        /// The color used to display the bounding box when an Analytics event is shown to the user.
        /// </summary>
        [JsonProperty("color", Required = Required.Default)]
        public AnalyticsColor Color { get; set; }
    }
}
