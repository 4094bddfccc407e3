using System.Collections.Generic;

namespace C5
{
    /// <summary>
    /// An editable collection maintaining a definite sequence order of the items.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ISequenced<T> : ICollection<T>, IDirectedCollectionValue<T>
    {
        /// <summary>
        /// Check if this collection is equal to another collection under the itemequalityComparer given at 
        /// construction time or otherwise in sequence.
        /// <para>Note that for a general IEnumerable argument to collection equality 
        /// (with respect to the same itemequalityComparer) is <strong>not</strong> an equivalence relation,
        /// so use {@link GetUnsequencedHashCode} to look up collections in a dictionary.</para>
        /// </summary>
        /// <param name="otherCollection">The collection to compare this one to.</param>
        bool SequencedEquals(ISequenced<T> otherCollection);

        /// <summary>
        /// Gives the sequenced hash code of this collection.
        /// </summary>
        int GetSequencedHashCode();
    }
}
