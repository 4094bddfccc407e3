using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Defines the type of and motion of a detected object. For example, the moving
    /// direction of a person that passes through a doorway or the direction and
    /// speed of a car driving through a speed check zone.
    /// </summary>
    public class AnalyticsMotion
    {
        /// <summary>
        /// Speed of object without a unit.
        /// </summary>
        [JsonProperty("speed", Required = Required.Default)]
        public double Speed { get; set; }

        /// <summary>
        /// Unit in which the speed is measured.
        /// </summary>
        [JsonProperty("speedUnit", Required = Required.Default)]
        public string SpeedUnit { get; set; }

        /// <summary>
        /// The motion path of the object.
        /// </summary>
        [JsonProperty("path", Required = Required.Default)]
        public AnalyticsPolygon Path { get; set; }
    }
}
