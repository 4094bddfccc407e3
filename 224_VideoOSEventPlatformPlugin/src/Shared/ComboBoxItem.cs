/*
 * Pairs display text with a tag value for combo box lists: ToString shows the text, Equals
 * compares only the tags, and CompareTo orders by the text. Two items with equal text but
 * different tags therefore sort together yet are unequal.
 */
using System;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    public class ComboBoxItem<T> : IEquatable<ComboBoxItem<T>>, IComparable<ComboBoxItem<T>> where T : IEquatable<T>
    {
        public string ItemString { get; set; }
        public T Tag { get; set; }
        
        public ComboBoxItem(string itemString, T tag)
        {
            ItemString = itemString;
            Tag = tag;
        }

        public override string ToString()
        {
            return ItemString;
        }

        #region IEquatable<T> Members

        public bool Equals(ComboBoxItem<T> obj)
        {
            return obj.Tag.Equals(Tag);
        }

        #endregion

        #region IComparable<ComboBoxItem<T>> Members

        public int CompareTo(ComboBoxItem<T> other)
        {
            return ItemString.CompareTo(other.ItemString);
        }

        #endregion
    }
}
