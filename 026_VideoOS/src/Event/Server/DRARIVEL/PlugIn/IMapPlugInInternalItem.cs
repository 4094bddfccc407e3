using System;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    /// <summary>
    /// Extened interface for map plugin item to adjust plugin item behaviour.
    /// </summary>
    public interface IMapPlugInInternalItem : IMapPluginItem
    {
        /// <summary>
        /// Gets or sets the parent item id. This property is intended to be set by an internal tree list and is transparent to plugin implementations.
        /// </summary>
        string ParentItemId { get; set; }

        /// <summary>
        /// Gets the time stamp of the plugin item being set.
        /// </summary>
        DateTime Timestamp { get; }

        /// <summary>
        /// Resets the time stamp of the plugin item to now.
        /// </summary>
        void Touch();

        /// <summary>
        /// Updates the item values.
        /// </summary>
        /// <param name="item">plugin item</param>
        void Update(IMapPluginItem item);

        /// <summary>
        /// Gets a value indicating whether this is a folder like item.
        /// </summary>
        bool Folder { get; }

        /// <summary>
        /// Converts the item to the service item.
        /// </summary>
        /// <param name="userIds">list of vms user ids or null</param>
        MapPlugInItem ToServiceItem(IUser[] userIds);

        /// <summary>
        /// Clone the item
        /// </summary>
        /// <returns>cloned instance</returns>
        IMapPlugInInternalItem Clone();
    }
}
