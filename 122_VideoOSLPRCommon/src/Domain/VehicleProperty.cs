/*
 * Pairs a vehicle attribute value with its confidence, both as text. The constructor turns null
 * arguments into empty strings, but the setters still accept null.
 */
#nullable enable

namespace VideoOS.LPR.Common.Domain
{
    public class VehicleProperty
    {
        public string Value { get; set; }

        public string Confidence { get; set; }

        public VehicleProperty(string value, string confidence)
        {
            Value = value ?? string.Empty;
            Confidence = confidence ?? string.Empty;
        }
    }
}
