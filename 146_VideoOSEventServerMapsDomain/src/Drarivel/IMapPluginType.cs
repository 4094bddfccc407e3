/*
 * One item type of a map plug-in: ids, name with a culture-specific variant, description,
 * visibility, icons, items and default icon, plus GIS and map icon flags. It also looks up single
 * items, gives status detail text and runs a context-menu action for users by item id.
 */
using System;
using System.Globalization;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public interface IMapPluginType
    {
        Guid TypeId { get; }

        Guid ParentId { get; }

        string TypeName { get; }

        string GetLocalizedTypeName(CultureInfo culture);

        string TypeDescription { get; }

        bool Visible { get; }

        IMapPluginIcon[] Icons { get; }

        IMapPluginItem[] Items { get; }

        Guid DefaultIcon { get; }

        bool GisMapEnabled { get; }

        bool MapIconAvailable { get; }

        string GetItemStatusDetails(string itemId, string language);

        void ActivateContextMenuAction(string itemId, string contextMenuId, IUser[] userIds);

        IMapPluginItem GetItem(string itemId);
    }
}
