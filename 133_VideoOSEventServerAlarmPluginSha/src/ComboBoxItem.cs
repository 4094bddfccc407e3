/*
 * Pairs a display string with a typed tag for a combo box: ToString shows the string, equality
 * checks only the tag, and sorting uses the tag when asked to and the tag is comparable, otherwise
 * the string.
 */
using System;

namespace VideoOS.EventServer.AlarmPlugin.Shared
{
    public class ComboBoxItem<T> : IEquatable<ComboBoxItem<T>>, IComparable<ComboBoxItem<T>> where T : IEquatable<T>
    {
        private bool _compareByTag;
        public string ItemString { get; set; }
        public T Tag { get; set; }

        public ComboBoxItem(string itemString, T tag, bool compareByTag = false)
        {
            ItemString = itemString;
            Tag = tag;
            _compareByTag = compareByTag;
        }

        public override string ToString()
        {
            return ItemString;
        }

        /// <summary>
        /// Two items with equal tags but different ItemString values count as equal.
        /// </summary>
        public bool Equals(ComboBoxItem<T> obj)
        {
            return obj.Tag.Equals(Tag);
        }

        public int CompareTo(ComboBoxItem<T> other)
        {
            if (_compareByTag && Tag is IComparable)
                return ((IComparable) Tag).CompareTo(other.Tag);

            return ItemString.CompareTo(other.ItemString);
        }
    }
}
