namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Criteria to be used to find best match frame in a group
    /// </summary>
    public enum GopMediaSearchCriteria
    {
        /// <summary>
        /// Search criteria for closest key frame match
        /// </summary>
        Nearest = 0,
        /// <summary>
        /// Search criteria for key frame match before a certain time.
        /// </summary>
        Before = 1,
        /// <summary>
        /// Search criteria for key frame match before or at a certain time.
        /// </summary>
        AtOrBefore = 2,
        /// <summary>
        /// Search criteria for key frame match after a certain time.
        /// </summary>
        After = 3,
        /// <summary>
        /// Search criteria for key frame match after or at a certain time.
        /// </summary>
        AtOrAfter = 4,
        /// <summary>
        /// Search criteria for key frame match at a certain time.
        /// </summary>
        Exact = 5
    }
}
