/*
 * Bundles the items for a context menu with optional callbacks that get the WPF ContextMenu when
 * it opens and when it closes; only the item list is required.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    public class ContextMenuData
    {
        public IEnumerable<MenuItem> MenuItems { get; }

        [CanBeNull]
        public Action<global::System.Windows.Controls.ContextMenu> ContextMenuOpenedAction { get; }

        [CanBeNull]
        public Action<global::System.Windows.Controls.ContextMenu> ContextMenuClosedAction { get; }

        public ContextMenuData([NotNull] IEnumerable<MenuItem> menuItems, [CanBeNull] Action<global::System.Windows.Controls.ContextMenu> contextMenuOpenedAction = null, [CanBeNull] Action<global::System.Windows.Controls.ContextMenu> contextMenuClosedAction = null)
        {
            // Only the item list is checked here, so either callback can stay null when omitted
            // and callers must test for null before calling it.
            menuItems.NullCheck();
            MenuItems = menuItems;
            ContextMenuOpenedAction = contextMenuOpenedAction;
            ContextMenuClosedAction = contextMenuClosedAction;
        }
    }
}
