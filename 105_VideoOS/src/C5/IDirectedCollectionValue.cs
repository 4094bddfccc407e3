namespace C5
{
    /// <summary>
    /// A collection value with a direction of enumeration.
    /// </summary>
    /// <typeparam name="T">The item type</typeparam>
    public interface IDirectedCollectionValue<T> : ICollectionValue<T>, IDirectedEnumerable<T>
    {
        /// <summary>
        /// Create a (lazy) wrapper that reverses the order in which items 
        /// appear during enumeration. 
        /// If the underlying collection has indexing, the reverse wrapper will also have indexing 
        /// <para>Notes: This collection is not updated when the original is (no events). </para>
        /// <para>If the original goes through snapshot and dies and 
        /// its original user is finished with this, the original
        /// should be subject to gargbage collection.</para>
        /// <para>Unlike the original collection, the reversed one is statically read only, 
        /// so attempting to update it will throw an exception.</para>
        /// <para>If the original collection has an efficient Find and/or FindLast method, the
        /// Backwards collection will use that.</para>
        /// </summary>
        /// <returns>The wrapping collection.</returns>
        new IDirectedCollectionValue<T> Backwards();

        /// <summary>
        /// Find the last item of this (possibly reversed) collection that satisfies <code>predicate</code>
        /// and return it in <code>item</code>.
        /// </summary>
        /// <param name="predicate">The condition an item must satisfy</param>
        /// <param name="item">The item found</param>
        /// <returns>True if item was found</returns>
        bool FindLast(Fun<T, bool> predicate, out T item);
    }
}
