using System.Collections.Generic;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// The client's part of ConfigurationItemList (the event server compiles ConfigurationItemList.cs alone): a view item
    /// shown temporarily (<see cref="ViewItemBase.IsTemporary"/>) in a view's position keeps the item it replaced, which is
    /// saved in its place and comes back when the temporary items are removed.
    /// </summary>
    public partial class ConfigurationItemList
    {
        private readonly Dictionary<int, ViewItemBase> _originalViewItems = new Dictionary<int, ViewItemBase>();

        partial void OnReplacing(int index, ConfigurationItemBase existing, ConfigurationItemBase replacement)
        {
            if (replacement is ViewItemBase { IsTemporary: true })
            {
                // A second temporary item in the same position keeps the first original.
                if (!_originalViewItems.ContainsKey(index) && existing is ViewItemBase original && !original.IsTemporary)
                    _originalViewItems[index] = original;
            }
            else
            {
                _originalViewItems.Remove(index);
            }
        }

        /// <summary>
        /// The item that a temporary item at <paramref name="index"/> replaced; null when the position holds no temporary item.
        /// </summary>
        public ViewItemBase GetOriginalViewItem(int index)
        {
            return _originalViewItems.TryGetValue(index, out ViewItemBase original) ? original : null;
        }

        /// <summary>
        /// Puts the replaced item back at <paramref name="index"/> when a temporary item stands there.
        /// </summary>
        public void RemoveTemporaryViewItem(int index)
        {
            ViewItemBase original = GetOriginalViewItem(index);
            if (original != null)
                ReplaceAt(index, original);
        }

        /// <summary>
        /// Keeps the temporary items as the view's own: they are no longer temporary and the items they replaced are let go.
        /// </summary>
        public void MakeTemporaryItemsPermanent()
        {
            foreach (ViewItemBase viewItem in this.OfType<ViewItemBase>())
                viewItem.IsTemporary = false;
            _originalViewItems.Clear();
        }

        /// <summary>
        /// Puts every replaced item back.
        /// </summary>
        public void RemoveTemporaryViewItems()
        {
            foreach (int index in _originalViewItems.Keys.ToList())
                RemoveTemporaryViewItem(index);
        }

        /// <summary>
        /// Removes every item with the id <paramref name="id"/> (a video wall's monitor view), each through Remove so the events fire.
        /// </summary>
        public void RemoveAllById(System.Guid id)
        {
            foreach (ConfigurationItemBase item in this.OfType<ConfigurationItemBase>().Where(i => i.Id == id).ToList())
                Remove(item);
        }
    }
}
