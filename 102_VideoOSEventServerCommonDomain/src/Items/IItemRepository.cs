using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.EventServer.Common.Domain.Items
{
    /// <summary>
    /// Disposable, and raises events when items are added or deleted, so subscribers should detach
    /// before disposal.
    /// </summary>
    public interface IItemRepository : IDisposable
    {
        event EventHandler<BaseItemAddedEventArgs> BaseItemAddedEvent;
        event EventHandler<BaseItemDeletedEventArgs> BaseItemDeletedEvent;

        /// <summary>
        /// Delete all items for a given parent ID.
        /// </summary>
        void DeleteAllItemsForParent(Guid parentId);

        /// <summary>
        /// Returns item ids as strings, not BaseItem objects like the other lookups.
        /// </summary>
        ReadOnlyCollection<String> GetAllItemsForParent(Guid parentId);

        /// <summary>
        /// Retrieves a collection of items of a given type.
        /// </summary>
        ReadOnlyCollection<BaseItem> GetItemsByType(ItemType itemType);

        /// <summary>
        /// Overloads accept the id as a Guid or as a string.
        /// </summary>
        BaseItem GetItem(Guid itemId);

        BaseItem GetItem(string itemId);

        /// <summary>
        /// Set alarm states for a set of devices.
        /// </summary>
        void SetItemAlarmStates(List<DeviceAlarmState> states);
    }
}
