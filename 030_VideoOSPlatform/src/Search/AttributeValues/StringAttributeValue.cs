namespace VideoOS.Platform.Search.AttributeValues
{
    /// <summary>
    /// Search attribute value containing a string.
    /// </summary>
    public class StringAttributeValue : SearchAttributeValue
    {
        /// <summary>
        /// The search text value.
        /// </summary>
        public string Text { get; set; }

        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            // Returns null when Text is null.
            return Text;
        }
    }
}
