namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// The encryption algorithms that are supported.
    /// </summary>
    public enum EncryptionAlgorithms
    {
        /// <summary>
        /// DES
        /// </summary>
        DES   = 1,

        /// <summary>
        /// RC2
        /// </summary>
        RC2   = 2,

        /// <summary>
        /// Rijndael
        /// </summary>
        Rijndael  = 3,

        /// <summary>
        /// TripleDES
        /// </summary>
        TripleDES = 4,

        /// <summary>
        /// The machine's configured default symmetric algorithm (the client's view group cache, 240)
        /// </summary>
        SystemDefault = 5,
    }
}
