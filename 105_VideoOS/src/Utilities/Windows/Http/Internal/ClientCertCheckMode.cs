namespace VideoOS.Utilities.Windows.Http.Internal
{
    /// <summary>
    /// Client cert check mode
    /// </summary>
    internal enum ClientCertCheckMode
    {
        /// <summary>
        /// Check client certificates and include online revocation checks
        /// </summary>
        Enabled = 0,
        
        /// <summary>
        /// Check client certificates but don't include online revocation checks
        /// </summary>
        NoVerifyRevocation,
        
        /// <summary>
        /// Use only cached revocation information - don't fetch online status of certificates
        /// </summary>
        CachedRevocationOnly,

        /// <summary>
        /// Use the revocation freshness time
        /// </summary>
        UseRevocationFreshnessTime = 0x00000004,   

        /// <summary>
        /// Do not verify usage
        /// </summary>
        NoUsageCheck = 0x00010000
    }
}
