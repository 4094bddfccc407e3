/*
 * Base for the typed indexes so callers can treat them alike. Empty is one shared index of zero
 * items, and IdOffset starts at 0 until it is set to shift where this index's ids begin.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    internal abstract class CategoryIndex
    {
        public static readonly CategoryIndex Empty = new CategoryIndex<object>(new object[0]);

        public static CategoryIndex<T> FromItems<T>(T[] items)
        {
            return new CategoryIndex<T>(items);
        }

        public int IdOffset { get; internal set; }
        public abstract IEnumerable<object> Items { get; }
        public abstract int Count { get; }
        public abstract bool Contains(int id);
    }
}
