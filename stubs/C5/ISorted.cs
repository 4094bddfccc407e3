// Stand-in for C5: the sorted collection interface, with the neighbour searches that its callers make.
using System.Collections.Generic;

namespace C5
{
    /// <summary>
    /// A collection kept in sorted order.
    /// </summary>
    public interface ISorted<T> : IEnumerable<T>
    {
        /// <summary>
        /// Adds item unless an equal item is there; false when it was.
        /// </summary>
        bool Add(T item);

        /// <summary>
        /// Adds the items, which come in sorted order.
        /// </summary>
        void AddSorted(IEnumerable<T> items);

        void Clear();

        /// <summary>
        /// Finds the greatest item less than or equal to item; false when there is none.
        /// </summary>
        bool TryWeakPredecessor(T item, out T res);

        /// <summary>
        /// Finds the least item greater than item; false when there is none.
        /// </summary>
        bool TrySuccessor(T item, out T res);
    }
}
