namespace VideoOS.Platform
{
    /// <summary>
    /// Result of an item search.
    /// </summary>
    public enum SearchResult
    {
        /// <summary>The maximum count was exceeded.</summary>
        CountExceeded,
        /// <summary>The time limit was exceeded.</summary>
        TimeExceeded,
        /// <summary>The search completed.</summary>
        OK,
        /// <summary>The search failed.</summary>
        Error,
    }
}
