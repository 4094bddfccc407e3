using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.EventServer.DRARIVEL.Plugin.Interfaces
{
    // types to be implemented by MAP plugin
    public interface IMapPluginType
    {
        // used to pass events from map plugin back to event server, i.e. notifications on items that are added, updated or deleted
        void Initialize(IMapPluginTypeEvents pluginTypeEvents);

        void Shutdown();

        Guid TypeId { get; }

        Guid ParentId { get; }

        string TypeName { get; }

        /// <summary>
        /// Provides a localized type name for the supplied culture.
        /// This implementation shall handle all languages when trying to find matching culture. For example, if culture is pt-BR
        /// but there is no localized type name for Brazilian, Portuguese, it shall return the type name for Portuguese.
        /// Implementation shall return a type name for the current culture of Thread.CurrentThread.CurrentUICulture if no
        /// localized type name for supplied culture could be found.
        /// </summary>
        /// <param name="culture">Culture requested</param>
        /// <returns></returns>
        string GetLocalizedTypeName(CultureInfo culture);

        string TypeDescription { get; }

        bool Visible { get; }

        // returns null if there are no icons
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        IMapPluginIcon[] Icons { get; }

        // returns null if there are no items
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        IMapPluginItem[] Items { get; }

        // return Guid.Empty if no default icon -> Smart Client will use its own defualt icon
        Guid DefaultIcon { get; }

        // return TRUE if Smart Client Map to show the items and icons, otherwise FALSE
        bool GisMapEnabled { get; }

        // return TRUE if Smart Client CameraList to show the items and icons, otherwise FALSE
        bool MapIconAvailable { get; }

        // return state details for a specified item
        // the text is expected to be formatted according to requations in the plugin development manuel for the event server
        // return null or empty string if no status information available
        string GetItemStatusDetails(string itemId, string language);

        // if XP Client menus are implemented - Action is invoked if context menu item is selected
        void ActivateContextMenuAction(string itemId, string contextMenuId, UserId[] userIds);

        /// <summary>
        /// Looks up a single item by the same id used in ItemDeleted and GetItemStatusDetails.
        /// </summary>
        IMapPluginItem GetItem(string itemId);
    }
}
