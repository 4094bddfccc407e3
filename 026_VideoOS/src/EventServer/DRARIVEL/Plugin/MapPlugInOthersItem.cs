/*
 * Represents a fixed folder entry in the map plugin item tree. Its display name comes from the
 * MapContainerItem_Others resource, looked up in the culture given at construction. Every other
 * value is constant: type, item id and icon are hard-coded GUIDs, there is no parent, the state is
 * Configured and the timestamp is DateTime.MinValue. ToServiceItem packs these values into a
 * MapPlugInItem for callers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.Platform;
using VideoOS.Common.UserAuthentication;
using IMapPluginContextMenuItem = VideoOS.EventServer.Maps.Domain.Drarivel.IMapPluginContextMenuItem;

namespace VideoOS.EventServer.DRARIVEL.Plugin
{
    public class MapPlugInOthersItem : IMapPlugInInternalItem, IMapPluginItem
    {
        CultureInfo _cultureInfo;

        public MapPlugInOthersItem(CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo;
        }

        public Guid Type { get => Guid.Parse("3c19583a-e723-4c4b-96a0-5d6f5da62801"); }
        /// <summary>
        /// Always null, and assignments are ignored, so the item never gets a parent.
        /// </summary>
        public string ParentItemId { get => null;
            set
            {
            }
        }
        public string ItemId { get => Guid.Parse("8d3000da-74dc-4847-86ce-a29f8f651ed6").ToString(); }
        public string Name { get => VideoOS.Event.Server.Resources.Strings.EventServerResources.ResourceManager.GetString("MapContainerItem_Others", _cultureInfo); }
        public Guid SelectedIcon { get => Guid.Parse("255437c6-6eca-4ba2-82c8-23d5fa543338"); }
        public MapPluginOperationalState OperationalState { get => MapPluginOperationalState.Configured; }
        /// <summary>
        /// The menu is always empty; the language overload forwards here and ignores its language.
        /// </summary>
        public IMapPluginContextMenuItem[] ContextMenu(IUser[] userIds) { return new IMapPluginContextMenuItem[] { }; }
        public IEnumerable<IMapPluginContextMenuItem> ContextMenu(IUser[] userIds, string language) { return ContextMenu(userIds); }
        public Item DrarivelItem => null;
        public DateTime Timestamp => DateTime.MinValue;
        /// <summary>
        /// Touch and Update do nothing, since the item holds no state other than the culture.
        /// </summary>
        public void Touch()
        {}
        public void Update(IMapPluginItem item)
        {
        }
        public bool Folder => true;

        public MapPlugInItem ToServiceItem(IUser[] userIds)
        {
            var contextMenu = new List<MapPlugInContextMenuItem>();
            foreach (var cm in this.ContextMenu(userIds))
            {
                // Each entry must also implement IMapPlugInInternalContextMenuItem for the cast to
                // succeed; with the empty menu above, the loop never runs.
                contextMenu.Add(((IMapPlugInInternalContextMenuItem)cm).ToServiceContextMenu());
            }

            var serviceItem = new MapPlugInItem(Type, ParentItemId, ItemId, Name, SelectedIcon, contextMenu.ToArray(), Timestamp, Folder);
            return serviceItem;
        }

        public IMapPlugInInternalItem Clone()
        {
            // The copy shares only the culture, which is all the instance state there is.
            MapPlugInOthersItem item = new MapPlugInOthersItem(_cultureInfo);
            return item;
        }

    }
}
