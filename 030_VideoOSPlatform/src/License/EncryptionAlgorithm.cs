namespace VideoOS.Platform.License
{
    /// <summary>
    /// Encryption algorithm used for license data.
    /// </summary>
    public enum EncryptionAlgorithm
    {
        /// <summary>No encryption.</summary>
        None,
        /// <summary>DES.</summary>
        DES,
        /// <summary>RC2.</summary>
        RC2,
        /// <summary>Rijndael.</summary>
        Rijndael,
        /// <summary>Triple DES.</summary>
        TripleDES,
    }
}
