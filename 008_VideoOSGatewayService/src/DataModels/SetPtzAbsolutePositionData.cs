/*
 * Binds an absolute PTZ move of pan, tilt, zoom, speed and a repeat flag. Newtonsoft requires
 * every field when the body is read, and validation attributes then bound each number. Speed uses
 * the standard Range check. Pan, tilt and zoom use the custom attribute below, which also lets a
 * value be NaN as well as within its range.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

namespace VideoOS.GatewayService.DataModels
{
    public class SetPtzAbsolutePositionData
    {
        /*
          {
             "pan" : 123.456,
             "tilt" : -23,
             "zoom" : 37.5,
             "speed" : 0.5,
             "allowRepeats" : false
          }
         */
        [DoubleWithNaNRange(-1, 1, ErrorMessage = "The values for Pan are between -1..1 or NaN")]
        [JsonProperty(Required = Required.Always)]
        public double Pan { get; set; } = double.NaN;

        [DoubleWithNaNRange(-1, 1, ErrorMessage = "The values for Tilt are between -1..1 or NaN")]
        [JsonProperty(Required = Required.Always)]
        public double Tilt { get; set; } = double.NaN;

        [DoubleWithNaNRange(0, 1, ErrorMessage = "The values for Zoom are between 0..1 or NaN")]
        [JsonProperty(Required = Required.Always)]
        public double Zoom { get; set; } = double.NaN;

        /// <summary>
        /// Speed is a property like the other members, so the Range check here and its JSON binding
        /// act the same way as theirs.
        /// </summary>
        [Range(0d, 1d, ErrorMessage = "The values for Speed are between 0..1")]
        [JsonProperty(Required = Required.Always)]
        public double Speed { get; set; }

        [JsonProperty(Required = Required.Always)]
        public bool AllowRepeats { get; set; }
    }

    /// <summary>
    /// Inclusive range check on a double that also accepts NaN, with the bounds fixed when the
    /// attribute is applied.
    /// </summary>
    class DoubleWithNaNRangeAttribute : ValidationAttribute
    {
        private readonly double _min;
        private readonly double _max;

        public DoubleWithNaNRangeAttribute(double minimum, double maximum)
        {
            _min = minimum;
            _max = maximum;
        }

        public override bool IsValid(object value)
        {
            // Null, a boxed int or any other non-double value fails here, so the attribute only
            // works on double properties.
            if (value is not double) return false;
            double? testValue = value as double?;
            // Nullable Equals boxes NaN and uses double.Equals, which treats NaN as equal to
            // itself, unlike ==. Both bounds are inclusive, so with -1..1 the values -1, 0.5 and
            // NaN pass while 1.5 fails.
            if (testValue.Equals(double.NaN) || (testValue >= _min && testValue <= _max)) return true;
            return false;
        }
    }
}
