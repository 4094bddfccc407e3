namespace VideoOS.Platform.SDK.Log
{
    /// <summary>
    /// Factory for creating <see cref="ILogClientHandler"/>
    /// </summary>
    internal static class LogClientHandlerFactory
    {
        /// <summary>
        /// Create the appropriate instance of either LogClientHandler or LegacyLogClientHandler
        /// </summary>
        /// <param name="culture">Culture code (e.g. en-US)</param>
        /// <param name="isLegacy">Current version does not allow <see cref="LogClientHandler"/></param>
        internal static ILogClientHandler Create(string culture, bool isLegacy)
        {
            if (isLegacy)
            {
                // The legacy handler builds SQL-like query text for the older host service instead
                // of using the log reader.
                return new LogClientLegacyHandler(culture);
            }
            else
            {
                return new LogClientHandler(culture);
            }
        }
    }
}
