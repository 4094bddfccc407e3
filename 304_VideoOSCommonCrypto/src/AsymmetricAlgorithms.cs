namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// The enum for asymmetric algorithms.
    /// </summary>
    public enum  AsymmetricAlgorithms
    {
        /// <summary>
        /// RSA => RSACryptoServiceProvider
        /// </summary>
        RSA = 1,

        /// <summary>
        /// DSA => DSACryptoServiceProvider
        /// </summary>
        DSA = 2,
    }
}
