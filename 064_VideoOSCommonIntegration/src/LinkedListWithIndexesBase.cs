using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A linked list whose entries a derived class also keeps in its <see cref="LinkedListIndex{TKey, TValue}"/>
    /// indexes: each entry added or removed here is added to or removed from the indexes, and the
    /// derived class finds an item's entry through them.
    /// </summary>
    public abstract class LinkedListWithIndexesBase<T> : IEnumerable<T>
    {
        private readonly LinkedList<T> _list = new LinkedList<T>();

        protected abstract LinkedListNode<T> FindEntry(T item);

        protected abstract void AddEntryToIndexes(LinkedListNode<T> entry);

        protected abstract void RemoveEntryFromIndexes(LinkedListNode<T> entry);

        public int Count
        {
            get { return _list.Count; }
        }

        public void Add(T item)
        {
            LinkedListNode<T> entry = _list.AddLast(item);
            try
            {
                AddEntryToIndexes(entry);
            }
            catch
            {
                _list.Remove(entry);
                throw;
            }
        }

        /// <summary>
        /// Removes the item's entry; false when the item is not in the list.
        /// </summary>
        public bool Remove(T item)
        {
            LinkedListNode<T> entry = FindEntry(item);
            if (entry == null)
            {
                return false;
            }
            RemoveEntryFromIndexes(entry);
            _list.Remove(entry);
            return true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
