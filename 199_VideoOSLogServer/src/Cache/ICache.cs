using System;

namespace VideoOS.LogServer.Cache
{
    /// <summary>
    /// Interface for cache classes.
    /// </summary>
    /// <typeparam name="T">Type of values stored by this cache.</typeparam>
    internal interface ICache<T>
    {
        /// <summary>
        /// Set the provided value to the cache and associate it to the <paramref name="id"/> provided.
        /// </summary>
        /// <param name="id">Id of the value to set.</param>
        /// <param name="value">Value to be cached with the associated <paramref name="id"/>.</param>
        void Set(Guid id, T value);

        /// <summary>
        /// Gets the cached value using the associated <paramref name="id"/>.
        /// </summary>
        /// <param name="id">Id associated with the required value.</param>
        /// <returns>The cached value.</returns>
        T Get(Guid id);

        /// <summary>
        /// Removes the cached value using the associated <paramref name="id"/>.
        /// </summary>
        /// <param name="id">Id associated with the value.</param>
        void Remove(Guid id);
    }
}
