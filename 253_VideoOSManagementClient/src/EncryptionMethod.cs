namespace VideoOS.Management.Client
{
    /// <summary>
    /// Encryption method
    /// </summary>
    public enum EncryptionMethod
    {
        /// <summary>
        /// None - no encryption
        /// </summary>
        None,
        /// <summary>
        /// Light encryption
        /// </summary>
        Light,
        /// <summary>
        /// Strong encryption
        /// </summary>
        Strong
    }
}
