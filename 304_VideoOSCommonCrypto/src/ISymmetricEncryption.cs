namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Interface for symmetric encryption supporting methods to use inside VideoOS.
    /// </summary>
    public interface ISymmetricEncryption
    {
        /// <summary>
        /// Gets the symmetric algorithm key in byte[] format.
        /// </summary>
        byte[] Key { get; }

        /// <summary>
        /// Encrypts the string into the encrypted byte array.
        /// </summary>
        /// <param name="value">The clear text value.</param>
        /// <returns>The encrypted value as a byte array.</returns>
        byte[] Encrypt(string value);

        /// <summary>
        /// Encrypts the sequence of bytes into an encrypted byte sequence.
        /// </summary>
        /// <param name="value">The byte array of the value.</param>
        /// <returns>The encrypted result as a byte array.</returns>
        byte[] EncryptSequence(byte[] value);

        /// <summary>
        /// Encrypts the string into a base64 encoded encrypted string.
        /// </summary>
        /// <param name="value">The clear text value.</param>
        /// <returns>The base64 encoded encrypted value as a string.</returns>
        string EncryptToBase64String(string value);

        /// <summary>
        /// Decrypts the encrypted value into a clear text string.
        /// </summary>
        /// <param name="value">The encrypted value as a byte array.</param>
        /// <returns>The clear text value.</returns>
        string Decrypt(byte[] value);

        /// <summary>
        /// Decrypts the encrypted sequence into a byte sequence.
        /// </summary>
        /// <param name="value">The encrypted value as a byte array.</param>
        /// <returns>The clear text value as a byte array.</returns>
        byte[] DecryptSequence(byte[] value);

        /// <summary>
        /// Decrypts the base64 encoded encrypted value into a clear text string.
        /// </summary>
        /// <param name="value">The base64 encoded encrypted value as a string.</param>
        /// <returns>The clear text value.</returns>
        string DecryptFromBase64String(string value);
    }
}
