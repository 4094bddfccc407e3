/*
 * Describes the JSON shape of one stream's filter settings: positive and negative polygon areas
 * built from integer points, plus an optional minimum and maximum size. Json.NET maps each
 * property to the snake_case name given in its attribute.
 */
using Newtonsoft.Json;

namespace UFilterCommon
{
    public class StreamConfiguration
    {
        /// <summary>
        /// Required.Always makes deserialization throw when config_data or size is absent or null,
        /// while the other properties may be missing.
        /// </summary>
        [JsonProperty("config_data",Required = Required.Always)]
        public ConfigData ConfigData { get; set; }
        [JsonProperty("size", Required = Required.Always)]
        public Size Size { get; set; }
    }
    public class Point
    {
        [JsonProperty("x")]
        public int X { get; set; }
        [JsonProperty("y")]
        public int Y { get; set; }
    }

    public class Area
    {
        [JsonProperty("poly")]
        public Point[] Points { get; set; }
    }
    public class Size
    {
        [JsonProperty("min")]
        public float? Min { get;set; }
        [JsonProperty("max")]
        public float? Max { get;set; }
    }
    public class ConfigData
    {
        [JsonProperty("negative_areas")]
        public Area[] NegativeAreas { get; set; }
        [JsonProperty("positive_areas")]
        public Area[] PositiveAreas { get; set; }
    }
}
