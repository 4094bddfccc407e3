namespace VideoOS.Platform.Search.AttributeValues
{
    /// <summary>
    /// Base class for search attribute values.
    /// </summary>
    public abstract class SearchAttributeValue
    {
        /// <summary>
        /// Returns a string representation of the value. Only used for legacy logging.
        /// </summary>
        /// <returns>The display text.</returns>
        public abstract string FallbackDisplayValue();
    }
}
