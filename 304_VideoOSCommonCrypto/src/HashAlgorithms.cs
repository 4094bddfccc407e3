namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// The supported hash algorithms.
    /// </summary>
    public enum HashAlgorithms
    {
        /// <summary>
        /// SHA1
        /// </summary>
        SHA1   = 1,

        /// <summary>
        /// SHA256
        /// </summary>
        SHA256 = 2,

        /// <summary>
        /// SHA384
        /// </summary>
        SHA384 = 3,

        /// <summary>
        /// SHA512
        /// </summary>
        SHA512 = 4,
    }
}
