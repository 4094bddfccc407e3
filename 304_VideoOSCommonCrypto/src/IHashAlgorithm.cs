using System;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Interface for the hash algorithm supporting hex hash creation and comparison.
    /// </summary>
    public interface IHashAlgorithm : IDisposable
    {
        /// <summary>
        /// Computes the one way hash match for the specified value.
        /// </summary>
        /// <param name="value">The value of which its hash should be computed.</param>
        /// <returns>The hash value as a byte array.</returns>
        byte[] ComputeHash(byte[] value);

        /// <summary>
        /// Computes the one way hash match for the specified value.
        /// </summary>
        /// <param name="value">The value of which its hash should be computed.</param>
        /// <returns>The hash value as a byte array.</returns>
        byte[] ComputeHash(string value);
    }
}
