namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Specifies sorting order for query results.
    /// </summary>
    public enum ISortOrderOption
    {
        /// <summary>
        /// Sort by a foil/bookmark/tag header.
        /// </summary>
        Header = 0,
        /// <summary>
        /// Sort by a foil/bookmark/tag description.
        /// </summary>
        Description = 1,
        /// <summary>
        /// Sort by foil/bookmark/tag startime.
        /// </summary>
        StartTime = 2,
        /// <summary>
        /// Sort by foil/bookmark/tag time, biased towards end time if available.
        /// </summary>
        TagTime = 3,
        /// <summary>
        /// Sort by foil/bookmark/tag end time.
        /// </summary>
        EndTime = 4,
        /// <summary>
        /// Sort by foil/bookmark/tag creation time.
        /// </summary>
        CreateTime = 5,
        /// <summary>
        /// Sort by foil/bookmark/tag retention time.
        /// </summary>
        RetentionExpireTime = 6,
        /// <summary>
        /// Sort by foil/bookmark/tag username.
        /// </summary>
        UserName = 7,
        /// <summary>
        /// Sort evidence lock by size.
        /// </summary>
        Size = 8
    }
}
