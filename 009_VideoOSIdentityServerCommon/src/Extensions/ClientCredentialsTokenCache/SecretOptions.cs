/*
 * Fills SecretOptions.ClientSecret whenever the options system builds it. SecretOptionsSetup first
 * asks the injected ISecretHandler to ensure the user encrypted secret exists. It then reads the
 * secret as characters and stores them as a string.
 */
namespace VideoOS.IdentityServer.Common.Extensions.ClientCredentialsTokenCache
{
    using Microsoft.Extensions.Options;
    using Microsoft.Extensions.Logging;
    using VideoOS.Common.Crypto;
    
    /// <summary>
    /// Secret options
    /// </summary>
    public class SecretOptions
    {
        /// <summary>
        /// Client Secret
        /// </summary>
        public string ClientSecret { get; set; } = string.Empty;
    }

    internal class SecretOptionsSetup : IConfigureOptions<SecretOptions>
    {
        private readonly ISecretHandler _secretHandler;
        private readonly ILogger<SecretOptionsSetup> _logger;

        public SecretOptionsSetup(ISecretHandler secretHandler, ILogger<SecretOptionsSetup> logger)
        {
            _secretHandler = secretHandler;
            _logger = logger;
        }

        public void Configure(SecretOptions options)
        {
            try
            {
                _secretHandler.EnsureUserEncryptedSecret();
            }
            catch (RemoveFileSecretException)
            {
                // A RemoveFileSecretException from the ensure step is only logged, so the secret
                // is still read afterwards.
                _logger.LogInformation("Unable to remove secret file");
            }

            var clientSecret = new string(_secretHandler.ReadSecret());
            options.ClientSecret = clientSecret;
        }
    }
}
