using System;
using System.Drawing;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Live;
using MapsDrarivel = VideoOS.EventServer.Maps.Domain.Drarivel;

namespace VideoOS.Event.Server.DRARIVEL
{
    /// <summary>
    /// Implementation of the DRARIVEL IMapPluginContextMenuItem
    /// </summary>
    public class ESPlugInContextMenuItem : MapsDrarivel.IMapPluginContextMenuItem
    {
        private string _actionId;
        private string _name;
        private ESPlugInIcon _icon;
        private bool _enabled;
        private bool _isChecked;
        private bool _isCheckable;

        /// <summary>
        /// Create new instance of the ESPlugInContextMenuItem
        /// </summary>
        /// <param name="actionId">Action id for this context menu item</param>
        /// <param name="displayName">Name for the context menu item</param>
        /// <param name="iconId">Id of the icon associated with the context menu item</param>
        /// <param name="icon">Icon associated with the context menu item</param>
        /// <param name="enabled">Value indicating whether the context menu item is enabled</param>
        /// <param name="isChecked">Value indicating whether the context menu item is checked</param>
        /// <param name="isCheckable"> Value indicating whether the context menu item is is checkable</param>
        public ESPlugInContextMenuItem(string actionId, string displayName, Guid iconId, Icon icon, bool enabled, bool isChecked, bool isCheckable)
        {
            _actionId = actionId;
            _name = displayName;
            // Every menu item gets its own icon wrapper; a null icon gives an icon whose Data is
            // null.
            _icon = new ESPlugInIcon(iconId, icon);
            _enabled = enabled;
            _isChecked = isChecked;
            _isCheckable = isCheckable;
        }

        /// <summary>
        /// Update the name of the context menu item
        /// </summary>
        /// <param name="displayName">Replacement name</param>
        public void UpdateName(string displayName)
        {
            // Only the text can change after construction; translation uses this to replace the
            // display name, while ContextMenuId stays as the lookup key.
            _name = displayName;
        }

        /// <summary>
        /// Get the ID of the context menu action
        /// </summary>
        public string ContextMenuId
        {
            // This id is the command sent back when the entry is chosen, and also the key used for
            // translation lookups, so it must not be translated.
            get { return _actionId; }
        }

        /// <summary>
        /// Get the text of the context menu action
        /// </summary>
        public string Text
        {
            get { return _name; }
        }

        /// <summary>
        /// Get a value indicating whether the action is enabled
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
        }

        /// <summary>
        /// Get a value indicating whether the action is checked
        /// </summary>
        public bool Checked
        {
            get { return _isChecked; }
        }

        /// <summary>
        /// Get a value indicating whether the action is checkable
        /// </summary>
        public bool IsCheckable
        {
            get { return _isCheckable; }
        }

        /// <summary>
        /// Get the icon for the context menu action
        /// Icon of the plugin item. This icon is referenced by Maps in GetContextMenu().
        /// </summary>
        public IMapPluginIcon Icon
        {
            get { return _icon; }
        }

        /// <summary>
        /// Get the submenu items. Each sub-menu belongs to a context menu item
        /// </summary>
        public IMapPluginContextMenuItem[] SubmenuItems
        {
            // Submenus are never produced here; callers get null, not an empty array.
            get { return null; }
        }
    }
}
