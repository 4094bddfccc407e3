namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Recording server version.
    /// </summary>
    public enum RecorderVersion
    {
        /// <summary>
        /// Old version.
        /// </summary>
        Version132,
        /// <summary>
        /// Version.
        /// </summary>
        Version201,
        /// <summary>
        /// Version.
        /// </summary>
        Version202,
        /// <summary>
        /// Version.
        /// </summary>
        Version203,
        /// <summary>
        /// Version.
        /// </summary>
        Version211,
        /// <summary>
        /// Version.
        /// </summary>
        Version212,
        /// <summary>
        /// Version.
        /// </summary>
        Version221,
        /// <summary>
        /// Version.
        /// </summary>
        Version222,
        /// <summary>
        /// Version.
        /// </summary>
        Version223
    }
}
