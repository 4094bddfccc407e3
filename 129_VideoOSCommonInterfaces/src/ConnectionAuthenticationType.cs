namespace VideoOS.Common.Interfaces
{
    /// <summary>
    /// Defines different Authentication type provided by customer source user or token by claim.
    /// </summary>
    public enum ConnectionAuthenticationType
    {
        /// <summary>
        /// Zero is the default; the members after it are numbered 1 to 4 in order.
        /// </summary>
        Unknown = 0,
        WindowsDefault,
        Windows,
        Basic,
        External,
        // Values the licence and connection code of the common integration (064) uses; appended so
        // that the numbers above stay.
        NotSet,
        Anonymous,
        WindowsLogin,
        WindowsCredentials,
        WindowsAuthentication,
        OpenIdLogin,
        // Values the management client's connections use (276): its directory login, the
        // negotiated Windows login, the current Windows token, and a Windows user over HTTP or HTTPS.
        AD,
        NegotiateOrNtlm,
        UseCurrentWindowsToken,
        WindowsUserHttp,
        WindowsUserHttps,
        // Value the admin client's licence overview (080) uses for a home site logged in with a token
        // (its child sites are connected without credentials); appended with a value of its own.
        OAuth,
        // The admin client's site connections (025) name a basic user reached over the legacy login
        // so; its switch holds Basic already, with the connection's own credentials.
        NewBasic,
    }
}
