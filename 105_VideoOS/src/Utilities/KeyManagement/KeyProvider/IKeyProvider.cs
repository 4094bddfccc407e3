using System.Collections.Generic;
using System.Security;
using VideoOS.Utilities.KeyManagement.Encryption;

namespace VideoOS.Utilities.KeyManagement.KeyProvider
{
    /// <summary>
    /// Defines the contracts for technologies capable of persisting a key.
    /// </summary>
    internal interface IKeyProvider
    {
        /// <summary>
        /// Gets the key value from persistance storage. If key is lost it will throw an exception.
        /// </summary>
        /// <returns>Key.</returns>
        /// <exception cref="KeyNotFoundException">If the key could not be found</exception>
        byte[] ReadKey();

        /// <summary>
        /// Trys to retrieve the key value. Key will be null if no key is found.
        /// It is the responsibility of the caller to check this.
        /// </summary>
        /// <returns> Key. </returns>
        byte[] TryReadKey();

        /// <summary>
        /// Saves the specified key to persistance storage.
        /// </summary>
        /// <param name="key"> The key. </param>
        void UpdateKey(byte[] key);

        /// <summary>
        /// Checks if optional key exists
        /// </summary>
        /// <returns> Return if the key exists in the storage</returns>
        bool HasKey();

        /// <summary>
        /// Inserts key if it doesn't already exist in the database.
        /// </summary>
        /// <param name="key"> The key.</param>
        void InsertKey(byte[] key);
    }
}
