namespace VideoOS.Platform.Common.EventsAndState
{
    /// <summary>
    /// Just a helper class for debugging.
    /// </summary>
    public static class StringExt
    {
        /// <summary>
        /// Truncate a string to a given length and adds ellipsis (...).
        /// </summary>
        /// <param name="value">The string to be truncated.</param>
        /// <param name="maxLength">The maximum length of the kept text.</param>
        public static string Truncate(this string value, int maxLength)
        {
            // Null and empty strings come back unchanged.
            if(string.IsNullOrEmpty(value))
                return value;

            // A negative maxLength skips this check and makes Substring throw.
            if(maxLength >= 0 && value.Length <= maxLength)
                return value;

            // Example: "abcdef" with maxLength 3 gives "abc...", so the result can be three
            // characters longer than maxLength.
            return value.Substring(0, maxLength) + "...";
        }
    }
}
