using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.ViewGroupItem
{
    /// <summary>
    /// Common read-only identity of a view tree node. ItemType decides how the node is treated, and
    /// CameraId is a separate field from ItemId so a node can refer to a camera besides carrying
    /// its own id.
    /// </summary>
    public interface IViewGroupItem
    {
        /// <summary>
        /// Retrives item type stored with object.
        /// The value is passed in as parameter to constructor or as a property in json object.
        /// </summary>
        ViewItemType ItemType { get; }

        /// <summary>
        /// Retrives item name stored with object.     
        /// The value is passed in as parameter to constructor or as a property in json object.
        /// </summary>
        string ItemName { get; }

        /// <summary>
        /// Retrives item id stored with object. 
        /// The value is passed in as parameter to constructor or as a property in json object.
        /// </summary>
        Guid ItemId { get; }

        /// <summary>
        /// Retrives camera id stored with object. 
        /// The value is passed in as parameter to constructor or as a property in json object.
        /// </summary>
        Guid CameraId { get; }
    }

    /// <summary>
    /// A node that also exposes its children. GetMembersList returns a List while the Descendants
    /// overloads return IEnumerable, so callers cannot assume the two share storage.
    /// DescendantsAndSelf adds the node itself to the sequence.
    /// </summary>
    public interface IViewGroupTree : IViewGroupItem
    {
        /// <summary>
        /// Retrieves list of subitems in group
        /// </summary>
        /// <returns></returns>
        List<IViewGroupTree> GetMembersList();

        /// <summary>
        /// Adds a subitem to the group
        /// </summary>
        void AddSubItem(IViewGroupTree subTree);

        /// <summary>
        /// Returns a list of all direct descendants of an item.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IViewGroupTree> Descendants();

        /// <summary>
        /// Returns an enumerable list of all child items of this item with the specified type.
        /// </summary>
        IEnumerable<IViewGroupTree> Descendants(ViewItemType itemType);
        
        /// <summary>
        /// Returns a list of all direct descendants of an item. It returns the item itself as well.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IViewGroupTree> DescendantsAndSelf();
    }
}
