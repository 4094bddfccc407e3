namespace VideoOS.EventServer.Common.RestApi.Helpers
{
    /// <summary>
    /// Helps to determine which type is expected to be in the filters.
    /// </summary>
    public static class CommonDataType
    {
        /// <summary>
        /// The key to use as segment for Dictionary.
        /// </summary>
        public const string Key = "datatype";
    }
}
