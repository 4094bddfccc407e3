namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// An empty thumbprint is the default value.
    /// </summary>
    public class ProtectKeysWithCertificate
    {
        /// <summary>
        /// Certificate Thumbprint for protecting data protection keys
        /// </summary>
        public string Thumbprint { get; set; } = string.Empty;
    }
}
