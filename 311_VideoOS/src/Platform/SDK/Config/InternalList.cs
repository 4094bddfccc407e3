/*
 * Wraps a List<T> so every read and write locks on the wrapper instance, letting several threads
 * add, remove and read items. Enumeration copies the list under that lock and iterates the copy,
 * so callers can loop while others change the collection. Add, Remove and Clear are internal, so
 * code outside the assembly can only read.
 */
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Used for implementing a thread safe collection implementing the IEnumerable&lt;T&gt; interface. 
    /// </summary>
    internal class InternalList<T>: IEnumerable<T>
    {
        #region Private fields

        /// <summary>
        /// Only touched inside lock(this); any new member that reads or writes it must take the
        /// same lock.
        /// </summary>
        private List<T> _listOfTypes;
        #endregion

        public int Count
        {
            get
            {
                lock(this)
                {
                    return _listOfTypes.Count;
                }
            }
        }

        public bool Contains(T item)
        {
            lock(this)
            {
                return _listOfTypes.Contains(item);
            }
        }

        public T[] ToArray()
        {
            lock (this)
            {
                return _listOfTypes.ToArray();
            }
        }

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        internal InternalList()
        {
            _listOfTypes = new List<T>();
        }

        /// <summary>
        /// Count can change between calls, so checking Count and then indexing can still go out of
        /// range.
        /// </summary>
        public T this[int index]
        {
            get
            {
                lock(this)
                {
                    return _listOfTypes[index];
                }
            }
        }
        #endregion

        /// <summary>
        /// Thread safe Add method.
        /// </summary>
        internal void Add(T item)
        {
            lock(this)
            {
                _listOfTypes.Add(item);
            }
        }

        /// <summary>
        /// Thread safe Remove method.
        /// </summary>
        internal bool Remove(T item)
        {
            lock(this)
            {
                // Removes only the first equal item and returns false when none is found.
                return _listOfTypes.Remove(item);
            }
        }

        /// <summary>
        /// Thread safe Clear method.
        /// </summary>
        internal void Clear()
        {
            lock(this)
            {
                _listOfTypes.Clear();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock(this)
            {
                // The enumerator walks a snapshot, so later changes are not seen and concurrent
                // edits cannot invalidate it.
                return new List<T>(_listOfTypes).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock(this)
            {
                return new List<T>(_listOfTypes).GetEnumerator();
            }
        }
    }
}
