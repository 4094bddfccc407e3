/*
 * Adapts the map plugin manager to the GIS map layer's DrarivelAccess API, converting user ids and
 * plugin data into GIS map contracts. A single instance is installed through Initialize and used
 * via DrarivelAccess.Instance. Layers, plugin lists and context menus are read from the manager's
 * plugins of the Drarivel plugin kind. Menu actions chosen by a user are passed back to the
 * manager by item kind and id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.Interface;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using MapPluginKinds = VideoOS.EventServer.Shared.Map.MapPluginKinds;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.DRARIVEL.PlugIn;

namespace VideoOS.EventServer.GisMap.Environment
{
    internal class GisMapDrarivelAccess : DrarivelAccess
    {
        private readonly IMapPlugInManager _mapPluginManager;

        private GisMapDrarivelAccess(IMapPlugInManager mapPluginManager)
        {
            _mapPluginManager = mapPluginManager;
        }

        /// <summary>
        /// Only the first call installs an instance; later calls keep the existing one, even when
        /// they pass a different manager.
        /// </summary>
        public static void Initialize(IMapPlugInManager mapPluginManager)
        {
            if (DrarivelAccess.Instance == null)
            {
                DrarivelAccess.Instance = new GisMapDrarivelAccess(mapPluginManager);
            }
        }

        public override IEnumerable<DrarivelLayer> GetDrarivelLayers(UserId[] userIds, string language)
        {
            var drarivelLayers = new List<DrarivelLayer>();

            // Passes true in the slot GetQuadaRo fills with onlyGisMapEnabled. Each plugin type
            // becomes one layer, so a plugin with three types yields three layers.
            var plugins = _mapPluginManager.GetPlugins(GisMapUserIdConverter.ConvertUserId(userIds), new[] {MapPluginKinds.DrarivelPluginKind}, language, true);
            foreach (var plugin in plugins)
            {
                foreach (var mapPlugInType in plugin.MapPlugInTypes)
                {
                    drarivelLayers.Add(new DrarivelLayer
                    {
                        Id = mapPlugInType.ID, 
                        Name = mapPlugInType.Name,
                    });
                }
            }

            return drarivelLayers;
        }

        /// <summary>
        /// Reads a kind's name from the current site's configuration; a DRARIVELException yields an
        /// empty string.
        /// </summary>
        private static string GetKindNameThroughConfigAPI(Guid id)
        {
            try
            {
                return new DRARIVELKind(EnvironmentManager.Instance.CurrentSite.ServerId, id).Name;
            }
            catch (DRARIVELException)
            {
                return string.Empty;
            }
        }

        public override IEnumerable<DrarivelPluginData> GetQuadaRo()
        {
            // Passes no users, no language and no GIS-map-only filter.
            return GetQuadaRo(null, null, false);
        }
        
        /// <summary>
        /// Plugins with these ids are left out of every GetQuadaRo result.
        /// </summary>
        private readonly HashSet<Guid> GisMapExcludedPlugins = new HashSet<Guid> 
        { 
            new Guid("6f714690-e09f-4d6a-a0ca-9f913ca125e8")
        };


        public override IEnumerable<DrarivelPluginData> GetQuadaRo(UserId[] userIds, string language, bool onlyGisMapEnabled)
        {
            // Null user ids are passed on as null instead of being converted.
            var users = userIds == null ? null : GisMapUserIdConverter.ConvertUserId(userIds);
            // GetPlugins runs now, but the Where and Select are deferred: filtering, the kind
            // arrays and the per-kind GetIcon calls run again each time the result is enumerated.
            var plugins = _mapPluginManager.GetPlugins(users, new[] {MapPluginKinds.DrarivelPluginKind}, language, onlyGisMapEnabled)
                .Where(p => !GisMapExcludedPlugins.Contains(p.ID))
                .Select(plugin => new DrarivelPluginData
                {
                    Id = plugin.ID,
                    Name = plugin.Name,
                    Icon = plugin.Icon,
                    Kinds = plugin.MapPlugInTypes.Select(t => new DrarivelKindData
                    {
                        Id = t.ID,
                        ParentKind = t.ParentId,
                        Name = t.Name,
                        Icon = _mapPluginManager.GetIcon(t.ID, t.DefaultIcon),
                    }).ToArray()
                });
            return plugins;
        }

        public override IEnumerable<DrarivelItemMenuActionsData> GetDrarivelItemMenuActions(UserId[] userIds, Guid itemId, Guid kind, string language)
        {
            // The item is looked up by kind and by the item id in string form; an unknown item
            // gives an empty menu.
            var mapplugInItem = _mapPluginManager.GetItem(kind, itemId.ToString());
            if (mapplugInItem == null)
            {
                return Array.Empty<DrarivelItemMenuActionsData>();
            }

            // Here userIds must not be null, unlike in GetQuadaRo.
            return ConvertMenu(mapplugInItem.ContextMenu(GisMapUserIdConverter.ConvertUserId(userIds), language));
        }

        /// <summary>
        /// Converts a menu tree recursively; a null list, including a null submenu, becomes empty.
        /// The top level stays lazy, while each item's submenus are materialized into arrays.
        /// </summary>
        private static IEnumerable<DrarivelItemMenuActionsData> ConvertMenu(IEnumerable<IMapPluginContextMenuItem> menuItems)
        {
            if (menuItems == null)
            {
                return Enumerable.Empty<DrarivelItemMenuActionsData>() ;
            }

            return menuItems.Select(m => new DrarivelItemMenuActionsData
            {
                Checked = m.Checked,
                Enabled = m.Enabled,
                Icon = m.Icon.Data,
                IsCheckable = m.IsCheckable,
                ActionId = m.ContextMenuId,
                Text = m.Text,
                SubActions = ConvertMenu(m.SubmenuItems).ToArray(),
            });
        }

        public override void ActivatePluginAction(UserId[] userIds, Guid itemId, Guid kind, string actionId)
        {
            // The item id is turned into a string as in GetDrarivelItemMenuActions, so the manager
            // receives the same key form.
            _mapPluginManager.ActivateAction(kind, itemId.ToString(), actionId, GisMapUserIdConverter.ConvertUserId(userIds));
        }
    }
}
