namespace VideoOS
{
    /// <summary>
    /// Boolean extensions.
    /// </summary>
    public static class BooleanExtensions
    {
        /// <summary>
        /// Converts a boolean to a string.
        /// </summary>
        /// <param name="source">The boolean to convert.</param>
        /// <returns>A string representation of the boolean value.</returns>
        public static string SafeToLowerString(this bool source)
        {
            // Always returns lowercase text independent of the current culture, unlike
            // bool.ToString, which yields "True" or "False".
            return source ? "true" : "false";
        }

        /// <summary>
        /// Converts a boolean to a string.
        /// </summary>
        /// <param name="source">The boolean to convert.</param>
        /// <returns>A string representation of the boolean value.</returns>
        public static string SafeToUpperString(this bool source)
        {
            // Always returns uppercase text independent of the current culture.
            return source ? "TRUE" : "FALSE";
        }
    }
}
