/*
 * Defines the contract for a map plug-in type handler. It extends IMapPluginTypeEvents, reports
 * item changes through two events, and exposes the type's metadata, item lookups, icons, status
 * and context menu actions. A handler receives its internal plug-in type through Initialize and
 * has a Shutdown call. Handlers are built by a factory from an IPermissionManager.
 */
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.DRARIVEL;
using VideoOS.EventServer.DRARIVEL.Plugin.Interfaces;
using VideoOS.Common.UserAuthentication;

using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    /// <summary>
    /// The added event carries the whole internal item, while the deleted event below carries only
    /// the item id string.
    /// </summary>
    public delegate void MapPlugInTypeEventItemAddedHandler(object sender, IMapPlugInInternalItem item);
    public delegate void MapPlugInTypeEventItemDeletedHandler(object sender, string itemId);

    public interface IMapPlugInTypeEventHandler : IMapPluginTypeEvents
    {
        event MapPlugInTypeEventItemAddedHandler ItemAddedEvent;
        event MapPlugInTypeEventItemDeletedHandler ItemDeletedEvent;
        void Initialize(IMapPluginTypeInternal mapPluginType);
        void Shutdown();

        Guid TypeId { get; }
        Guid ParentId { get; }
        String TypeName { get; }
        String TypeDescription { get; }
        bool Visible { get; }
        Guid DefaultIcon { get; }
        bool GisMapEnabled { get; }
        /// <summary>
        /// Both Items overloads pair a DateTime with a read-only item collection; this one takes
        /// user identities, the next takes item id strings.
        /// </summary>
        Tuple<DateTime, ReadOnlyCollection<IMapPlugInInternalItem>> Items(IUser[] userIds);
        Tuple<DateTime, ReadOnlyCollection<IMapPlugInInternalItem>> Items(string[] itemIds);
        void TouchAllItems();
        byte[] GetIcon(Guid iconId);
        IMapPluginType MapPluginType { get; }

        void ActivateContextMenuAction(string itemId, string contextMenuId, IUser[] userIds);
        MapPluginOperationalState GetItemOperationalState(string itemId);
        /// <summary>
        /// Status details take a plain language string, whereas GetLocalizedTypeName takes a
        /// CultureInfo.
        /// </summary>
        String GetItemStatusDetails(string itemId, string language);
        IMapPluginItem GetItem(string itemId);
        String GetLocalizedTypeName(CultureInfo culture);
    }

    public interface IMapPlugInTypeEventHandlerFactory
    {
        /// <summary>
        /// Each new handler receives the permission manager passed here.
        /// </summary>
        IMapPlugInTypeEventHandler NewObject(IPermissionManager permissionManager);
    }
}
