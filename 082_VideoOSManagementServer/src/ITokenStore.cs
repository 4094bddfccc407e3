namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for a token store.
    /// </summary>
    /// <typeparam name="T">Type that should be used in store.</typeparam>
    public interface ITokenStore<T>
    {
        /// <summary>
        /// Indexer property.
        /// </summary>
        /// <param name="token">The token key.</param>
        T this[string token] { get; set; }

        /// <summary>
        /// Try to get value from store.
        /// </summary>
        /// <param name="token">The token key.</param>
        /// <param name="referencedObject">The value if found.</param>
        /// <returns>Returns true if item was found, or false if not.</returns>
        bool TryGetValue(string token, out T referencedObject);

        /// <summary>
        /// Removes a token from the store.
        /// </summary>
        /// <param name="token">The token to remove.</param>
        /// <param name="removeChildren">Removed child tokens.</param>
        /// <returns>True if it removed a value, otherwise false.</returns>
        bool Remove(string token, bool removeChildren);

        /// <summary>
        /// Clears the store.
        /// </summary>
        void Clear();
    }
}
