namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Extensions for the <see cref="IServerOption"/> interface.
    /// </summary>
    public static class ServerOptionUtility
    {
        /// <summary>
        /// Determines whether the server option is valid.
        /// </summary>
        /// <param name="this">The server option to check.</param>
        /// <returns>True if the server option is valid, false otherwise.</returns>
        public static bool IsValid(this IServerOption @this)
        {
            // A null option, or one with a null key or value, counts as invalid. An empty string
            // still passes, since only null is checked, and calling this on a null reference
            // returns false rather than throwing.
            return @this != null && @this.Key != null && @this.Value != null;
        }
    }

    /// <summary>
    /// Marked data types
    /// </summary>
    public static class MarkedDataTypes
    {
        /// <summary>
        /// General
        /// </summary>
        public static int General = 1;

        /// <summary>
        /// MarkedData
        /// </summary>
        public static int MarkedData = 2;

        /// <summary>
        /// Alarm
        /// </summary>
        public static int Alarm = 4;

        /// <summary>
        /// Bookmark
        /// </summary>
        public static int Bookmark = 8;
    }
}
