using System;
using VideoOS.EventServer.DRARIVEL.Plugin.Interfaces;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    /// <summary>
    /// Event Handler for Map Plug-ins
    /// </summary>
    public interface IMapPlugInEventHandler : IMapPluginEvents
    {
        /// <summary>
        /// Raised when a plug-in item is added; the handler receives the type handler the item
        /// belongs to.
        /// </summary>
        event MapPlugInEventItemAddedHandler ItemAddedEvent;
        /// <summary>
        /// Raised on delete; only the item id is passed, since the item itself may no longer exist.
        /// </summary>
        event MapPlugInEventItemDeletedHandler ItemDeletedEvent;

        /// <summary>
        /// Call Initialize before any other member, and Shutdown when done.
        /// </summary>
        void Initialize(IMapPlugin mapPlugin);
        void Shutdown();

        /// <summary>
        /// Each id here is meant to give a type handler through GetTypeEventHandler.
        /// </summary>
        Guid[] TypeIDs { get; }
        IMapPlugInTypeEventHandler GetTypeEventHandler(Guid typeId);

        /// <summary>
        /// Id, Name and Icon describe the plug-in itself.
        /// </summary>
        Guid Id { get; }
        string Name { get; }
        byte[] Icon { get; }
        /// <summary>
        /// The suppression only keeps the existing member name PluginKind.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        Guid PluginKind { get; }
    }

    /// <summary>
    /// Event handler for adding a new item contained by the plug-in
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="typeEventHandler">The type event handler that is to receive this event</param>
    /// <param name="item">The item being created</param>
    public delegate void MapPlugInEventItemAddedHandler(object sender, IMapPlugInTypeEventHandler typeEventHandler, IMapPlugInInternalItem item);

    /// <summary>
    /// Event handler for deleting a new element contained by the plug-in
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="typeEventHandler">The type event handler that is to receive this event</param>
    /// <param name="itemID">ID of the item being deleted</param>
    public delegate void MapPlugInEventItemDeletedHandler(object sender, IMapPlugInTypeEventHandler typeEventHandler, string itemID);
}
