/*
 * Adapts a plug-in context menu item to the internal menu interface and turns it, with its whole
 * submenu tree, into the service-side MapPlugInContextMenuItem. Properties read straight through
 * to the wrapped item. ToServiceContextMenu recurses through submenus, wrapping any that are not
 * already internal, and copies the icon bytes.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Drarivel;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    public class MapPlugInInternalContextMenuItem : IMapPlugInInternalContextMenuItem
    {
        #region Private fields

        private readonly IMapPluginContextMenuItem _contextMenuItem;

        #endregion Private fields

        #region Public methods

        public MapPlugInInternalContextMenuItem(IMapPluginContextMenuItem contextMenuItem)
        {
            _contextMenuItem = contextMenuItem;
        }

        public string ContextMenuId => _contextMenuItem.ContextMenuId;

        public string Text => _contextMenuItem.Text;

        public bool Enabled => _contextMenuItem.Enabled;

        public bool Checked => _contextMenuItem.Checked;

        public bool IsCheckable => _contextMenuItem.IsCheckable;

        public IMapPluginIcon Icon => _contextMenuItem.Icon;

        /// <summary>
        /// A null submenu list becomes an empty array, so ToServiceContextMenu can enumerate
        /// without a null check.
        /// </summary>
        public IMapPluginContextMenuItem[] SubmenuItems
        {
            get
            {
                if(_contextMenuItem.SubmenuItems == null)
                    return new MapPlugInInternalContextMenuItem[0];
                return _contextMenuItem.SubmenuItems;
            }
        }

        public MapPlugInContextMenuItem ToServiceContextMenu()
        {
            List<MapPlugInContextMenuItem> submenus = new List<MapPlugInContextMenuItem>();
            foreach (var submenu in SubmenuItems)
            {
                // Submenus that are already internal are used as they are, and others are wrapped
                // first. Recursion ends at items whose submenu list is empty.
                var internalSubmenu = submenu as IMapPlugInInternalContextMenuItem ?? new MapPlugInInternalContextMenuItem(submenu);
                submenus.Add(internalSubmenu.ToServiceContextMenu());
            }

            //add icon data arr copy
            byte[] icon = null;
            // The icon stays null when there is no icon or no data. Otherwise the bytes go into a
            // new array, so the result does not share the plug-in's array.
            if (Icon != null && Icon.Data != null)
            {
                icon = new byte[Icon.Data.Length];
                Array.Copy(Icon.Data, icon, Icon.Data.Length);
            }
            MapPlugInContextMenuItem item = new MapPlugInContextMenuItem(ContextMenuId, Text, Enabled, Checked, IsCheckable, icon, submenus.ToArray());

            return item;
        }
        #endregion Public methods
    }
}
