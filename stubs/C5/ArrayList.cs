// Stand-in for C5: the array list, a list kept in the order its items were added, with the members that its callers use.
using System.Collections;
using System.Collections.Generic;

namespace C5
{
    /// <summary>
    /// A list of items in the order they were added.
    /// </summary>
    public class ArrayList<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
