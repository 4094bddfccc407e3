using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.Platform.Common.OAuth
{
    /// <summary>
    /// Represents a user information associated with a specific external provider.
    /// </summary>
    public class IdpExternalProviderInfo
    {
        /// <summary>
        /// Represents user friendly name for login.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Represents specific authentication provider id associated.
        /// </summary>
        public string LoginProviderId { get; set; }

    }
}
