namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Defines if and how client certificates should be handled
    /// </summary>
    public enum ClientCertificateCheckMode
    {
        /// <summary>
        /// Check client certificates and include online revocation checks
        /// </summary>
        EnableRevocationCheck,

        /// <summary>
        /// Check client certificates but don't include online revocation checks
        /// </summary>
        NoRevocationCheck,

        /// <summary>
        /// Use only cached revocation information - don't fetch online status of certificates
        /// </summary>
        OnlyCachedCertRevocation,

        /// <summary>
        /// Check certificates revocation freshness within appropriate time period
        /// </summary>
        UseDefaultRevocationFreshnessTime,

        /// <summary>
        /// Check client certificates, do not verify usage on verification
        /// </summary>
        NoUsageCheck
    }
}
