namespace VideoOS.ServiceHost.Common
{
    /// <summary>
    /// Used to check if a the ManagementServer is installed using a certificate.
    /// </summary>
    public interface ICertificateRepository
    {
        /// <summary>
        /// Determine if we have a certificate configured.
        /// It does not determine if it is a valid certificate.
        /// </summary>
        /// <returns>True if a certificate is installed.</returns>
        bool HasCertificate { get; }
    }
}
