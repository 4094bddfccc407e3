using System.Globalization;

namespace VideoOS.Platform.Search.AttributeValues
{
    /// <summary>
    /// Search attribute value containing a range value.
    /// </summary>
    public class RangeAttributeValue : SearchAttributeValue
    {
        /// <summary>
        /// The high value (upper value) of the range.
        /// </summary>
        public double High { get; set; }
        
        /// <summary>
        /// The low value (lower value) of the range.
        /// </summary>
        public double Low { get; set; }

        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            // Low comes first, for example Low 10 and High 50 give "[10 - 50]".
            return string.Format(CultureInfo.CurrentCulture, "[{0} - {1}]", Low, High);
        }
    }
}
