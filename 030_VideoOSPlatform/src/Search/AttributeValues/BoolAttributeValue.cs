using System.Globalization;

namespace VideoOS.Platform.Search.AttributeValues
{
    /// <summary>
    /// Search attribute value containing a boolean value.
    /// </summary>
    public class BoolAttributeValue : SearchAttributeValue
    {
        /// <summary>
        /// Gets or sets the search attribute value.
        /// </summary>
        public bool Value { get; set; }

        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            // Uses the current culture, so the text depends on the user's locale.
            return Value.ToString(CultureInfo.CurrentCulture);
        }
    }
}
