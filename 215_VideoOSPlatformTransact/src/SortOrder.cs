// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.Transact
{
    /// <summary>
    /// The sort order for a query.
    /// </summary>
    public static class SortOrder
    {
        /// <summary>
        /// Sort order: ascending to the source id (from 1 to n).
        /// </summary>
        public const string SourceAscending = "SourceAscending";
        /// <summary>
        /// Sort order: descending to the source id (from n to 1).
        /// </summary>
        public const string SourceDescending = "SourceDescending";
        /// <summary>
        /// Sort order: ascending to the time (from oldest to newest).
        /// </summary>
        public const string TimeAscending = "TimeAscending";
        /// <summary>
        /// Sort order: descending to the time (from newest to oldest).
        /// </summary>
        public const string TimeDescending = "TimeDescending";
    }
}
