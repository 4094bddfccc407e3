namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class defines constants for property names for RegisteredClaim Items
    /// </summary>
    public static class RegisteredClaimPropertyName
    {
        /// <summary>
        /// Refers to the owning LoginProvider, where the item can be found
        /// </summary>
        public const string LoginProviderId = "LoginProviderId";

        /// <summary>
        /// Refers to the plain text name of the Claim
        /// </summary>
        public const string DisplayName = "DisplayName";

        /// <summary>
        /// Refers to whether the Claim is Case Sensitive => meaning in externallogin whether case is
        /// of relevance or not!
        /// </summary>
        public const string CaseSensitive = "CaseSensitive";
    }
}
