namespace VideoOS.Platform.Log
{
    /// <summary>
    /// Log status (<see cref="Entry.Status"/>) values.
    /// </summary>
    public static class Status
    {
        /// <summary>
        /// Status quo.
        /// </summary>
        public const string StatusQuo = "StatusQuo";
        /// <summary>
        /// Success.
        /// </summary>
        public const string Success = "Success";
        /// <summary>
        /// Failure.
        /// </summary>
        public const string Failure = "Failure";
    }
}
