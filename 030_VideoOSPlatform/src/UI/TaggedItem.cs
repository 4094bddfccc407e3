using System;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// Pairs an identifier with an object shown by its text.
    /// </summary>
    internal class TaggedItem
    {
        private object _item;
        private Guid _id;

        internal TaggedItem(Guid id, object item)
        {
            _item = item;
            _id = id;
        }

        public override string ToString()
        {
            // A missing object displays as "Unknown" instead of an empty entry.
            if (_item == null)
            {
                return "Unknown";
            }
            return _item.ToString();
        }

        /// <summary>
        /// The identifier given at construction; it never changes.
        /// </summary>
        internal Guid Tag => _id;
    }
}
