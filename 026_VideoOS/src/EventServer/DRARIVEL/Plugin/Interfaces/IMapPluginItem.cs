using System;
using System.Collections.Generic;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.EventServer.DRARIVEL.Plugin.Data;
using VideoOS.Platform;

namespace VideoOS.EventServer.DRARIVEL.Plugin.Interfaces
{

    /// <summary>
    /// One entity exposed by a map plugin; ParentItemId links it into a tree of items.
    /// </summary>
    public interface IMapPluginItem
    {
        Guid Type { get; }
        string ParentItemId { get; }
        string ItemId { get; }
        string Name { get; }
        Guid SelectedIcon { get; }
        /// <summary>
        /// The ContextMenu overload above it may return null, whereas the one taking a language
        /// returns an enumerable.
        /// </summary>
        MapPluginOperationalState OperationalState { get; }
        // returns null if contextMenu is null for plugin/item
        IMapPluginContextMenuItem[] ContextMenu(UserId[] userIds);

        /// <summary>
        /// Returns context menu for supplied user and language
        /// </summary>
        /// <param name="userIds">Enables plugins to check access rights</param>
        /// <param name="language">Enables plugins to return context menu using a specified language</param>
        /// <returns></returns>
        IEnumerable<IMapPluginContextMenuItem> ContextMenu(UserId[] userIds, string language);

        // not thread safe
        Item DrarivelItem { get; }

    }
}
