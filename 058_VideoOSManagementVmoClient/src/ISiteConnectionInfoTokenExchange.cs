namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Site connection info used when connecting by token exchange.
    /// </summary>
    public interface ISiteConnectionInfoTokenExchange : ISiteConnectionInfoBase
    {
        /// <summary>
        /// JWT access token used for token exchange.
        /// </summary>
        string TrustedJwtAccessToken { get; }
    }
}
