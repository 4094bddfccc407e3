/*
 * Holds one category's items in an array copied at construction, with item ids running upward from
 * IdOffset; with IdOffset 10 and three items, ids 10 to 12 are contained and id 11 reads array
 * slot 1.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    internal class CategoryIndex<T> : CategoryIndex
    {
        private readonly T[] _items;

        public CategoryIndex(IEnumerable<T> items)
        {
            _items = items.ToArray();
        }

        public T this[int itemId] => _items[itemId - IdOffset];
        public override IEnumerable<object> Items => _items.Select(item => (object)item);
        public override int Count => _items.Length;
        public override bool Contains(int id) => id >= IdOffset && id < (IdOffset + _items.Length);
        
    }
}
