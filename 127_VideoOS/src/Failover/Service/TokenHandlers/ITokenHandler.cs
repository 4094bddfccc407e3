namespace VideoOS.Failover.Service.TokenHandlers
{
    /// <summary>
    /// Handler for working with tokens, fetching and caching
    /// </summary>
    interface ITokenHandler
    {
        /// <summary>
        /// Refreshes the cached token and returns it
        /// <para>If a cached token does not exist, the token handler will
        /// attempt to fetch a new one.</para>
        /// </summary>
        string RefreshToken();
    }
}
