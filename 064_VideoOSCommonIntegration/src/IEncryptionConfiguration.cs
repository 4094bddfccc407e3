namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Represents encryption configuration settings for a server.
    /// This interface defines whether encryption is enabled and provides the certificate hash
    /// used for establishing secure connections between system components.
    /// </summary>
    public interface IEncryptionConfiguration
    {
        /// <summary>
        /// Gets a value indicating whether encryption is enabled for the server.
        /// </summary>
        /// <value>
        /// <c>true</c> if encryption is enabled; otherwise, <c>false</c>.
        /// </value>
        bool Enabled { get; }
        
        /// <summary>
        /// Gets the certificate hash used for encryption when <see cref="Enabled"/> is <c>true</c>.
        /// </summary>
        /// <value>
        /// A string representing the certificate hash.
        /// </value>
        string CertificateHash { get; }
    }
}
