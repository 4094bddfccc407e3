/*
 * One item offered by a map plug-in: its type, parent and own ids, name, selected icon and
 * operational state, and the Drarivel Item behind it. It also builds its context menu for the
 * given users.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform;

namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public interface IMapPluginItem
    {
        Guid Type { get; }

        string ParentItemId { get; }

        string ItemId { get; }

        string Name { get; }

        Guid SelectedIcon { get; }

        MapPluginOperationalState OperationalState { get; }

        IMapPluginContextMenuItem[] ContextMenu(IUser[] userIds);

        /// <summary>
        /// The language overload returns a sequence rather than an array.
        /// </summary>
        System.Collections.Generic.IEnumerable<IMapPluginContextMenuItem> ContextMenu(IUser[] userIds, string language);

        Item DrarivelItem { get; }
    }
}
