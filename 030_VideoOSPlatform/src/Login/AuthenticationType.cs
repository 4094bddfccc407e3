namespace VideoOS.Platform.Login
{
    /// <summary>
    /// Authentication types for users and SCS servers.
    /// </summary>
    public static class AuthenticationType
    {
        /// <summary>
        /// Authentication type for user pwd.
        /// </summary>
        public const string Basic = "Basic";
        /// <summary>
        /// Authentication type for users, uses Windows AD authentication.
        /// </summary>
        public const string Negotiate = "Negotiate";
        /// <summary>
        /// Authentication type for SCS servers, uses Basic and a token from an external Identity Provider.
        ///</summary>
        public const string External = "External";
    }
}
