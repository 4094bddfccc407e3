/*
 * Keeps an ordered list of scope strings behind ICollection<string> and raises the internal
 * CollectionChanged event after each change made through it: Add, a Remove that finds the item,
 * and a Clear of a non-empty list. Filling from the constructor raises nothing. Duplicates and
 * null entries are kept as the list takes them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A Collection of named values with the option to observe modifications.
    /// </summary>
    public sealed class ScopesCollection : ICollection<string>
    {
        private List<string> _values = new List<string>();

        internal ScopesCollection(IEnumerable<string> scopes)
        {
            // AddRange throws ArgumentNullException if scopes is null; no handler can be attached
            // yet, so no event fires.
            _values.AddRange(scopes);
        }

        internal event System.EventHandler CollectionChanged;

        internal void OnCollectionChanged()
        {
            CollectionChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <inheritdoc/>
        public int Count => _values.Count;

        /// <inheritdoc/>
        public bool IsReadOnly => false;

        /// <inheritdoc/>
        public void Add(string item)
        {
            _values.Add(item);
            OnCollectionChanged();
        }

        /// <inheritdoc/>
        public void Clear()
        {
            // Clearing an empty list returns early, so observers see no change event.
            if (!_values.Any())
            {
                return;
            }
            _values.Clear();
            OnCollectionChanged();
        }

        /// <inheritdoc/>
        public bool Contains(string item) => _values.Contains(item);

        /// <inheritdoc/>
        public void CopyTo(string[] array, int arrayIndex) => _values.CopyTo(array, arrayIndex);

        /// <inheritdoc/>
        public bool Remove(string item)
        {
            // Only the first equal item is removed; the event fires only when one was found.
            if (_values.Remove(item))
            {
                OnCollectionChanged();
                return true;
            }
            return false;
        }

        /// <inheritdoc/>
        public IEnumerator<string> GetEnumerator() => _values.GetEnumerator();

        /// <inheritdoc/>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
