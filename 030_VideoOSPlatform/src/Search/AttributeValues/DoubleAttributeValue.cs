using System.Globalization;

namespace VideoOS.Platform.Search.AttributeValues
{
    /// <summary>
    /// Search attribute value containing a double value.
    /// </summary>
    public class DoubleAttributeValue : SearchAttributeValue
    {
        /// <summary>
        /// Gets or sets the search attribute value.
        /// </summary>
        public double Value { get; set; }

        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            // "F3" always gives three decimals, for example 2.5 shows as "2.500" where the culture
            // uses a period.
            return Value.ToString("F3", CultureInfo.CurrentCulture);
        }
    }
}
