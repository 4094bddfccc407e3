namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// How a system info signs in to its server: basic (user name and password) or NT (Windows).
    /// </summary>
    public enum AuthenticationType
    {
        Basic,
        NT
    }
}
