using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Defines a color in RGBA format to be used to visualize a polygon drawn on top of an image.
    /// </summary>
    public class AnalyticsColor
    {
        /// <summary>
        /// Alpha channel indicating how opaque or translucent the color is.
        /// </summary>
        [JsonProperty("a", Required = Required.Default)]
        public byte A { get; set; }

        /// <summary>
        /// Red channel of RGB color.
        /// </summary>
        [JsonProperty("r", Required = Required.Default)]
        public byte R { get; set; }

        /// <summary>
        /// Green channel of RGB color.
        /// </summary>
        [JsonProperty("g", Required = Required.Default)]
        public byte G { get; set; }

        /// <summary>
        /// Blue channel of RGB color.
        /// </summary>
        [JsonProperty("b", Required = Required.Default)]
        public byte B { get; set; }
    }
}
