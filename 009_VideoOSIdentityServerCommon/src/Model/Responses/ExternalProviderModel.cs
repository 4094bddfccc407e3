using Newtonsoft.Json;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// External provider model class that is able to hold external provider information during request response in the web client.
    /// </summary>
    public class ExternalProviderModel
    {
        /// <summary>
        /// Unique Name of the registered provider.
        /// </summary>
        /// <value>Example: OIDC-1</value>
        public string LoginProviderId { get; set; }

        /// <summary>
        /// Display name of the registered provider.
        /// </summary>
        /// <value>Example: Active Directory Fedaration Services</value>
        public string DisplayName { get; set; }
    }
}
