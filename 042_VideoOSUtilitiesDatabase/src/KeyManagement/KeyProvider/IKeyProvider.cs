namespace VideoOS.Utilities.Database.KeyManagement.KeyProvider
{
    internal interface IKeyProvider
    {
        /// <summary>
        /// Reads the key stored in the database, failing if the key is missing.
        /// </summary>
        /// <returns>Stored key.</returns>
        byte[] ReadKey();

        /// <summary>
        /// Reads the key stored in the database or returns null if the key was not found.
        /// </summary>
        /// <returns>Existing key or null.</returns>
        byte[] TryReadKey();
        
        /// <summary>
        /// Replaces a key that already exists; InsertKey stores the first one.
        /// </summary>
        void UpdateKey(byte[] key);

        /// <summary>
        /// Lets callers check for a key first, because ReadKey fails when no key is stored.
        /// </summary>
        bool HasKey();

        void InsertKey(byte[] key);
    }
}
