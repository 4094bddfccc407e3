/*
 * Builds WPF context-menu items that send one camera either to a tile of a displayed view or to a
 * smart wall monitor. The constructor records the camera id and an optional view item. Both are
 * read later by the click handlers, which do nothing when no camera was given.
 * BuildSendCameraToMenuItems stores the controller manager that the new-floating-window handler
 * relies on, so it must run before that item can be clicked. Tile clicks hand the camera to the
 * tile's grid. Monitor clicks put a view item on the video wall and then restore the view that was
 * selected before.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Wpf;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms;
using VideoOS.RemoteClient.Application.UI.ContextMenuBuilder.resources;
using VideoOS.Universal.Utilities.Comparison;

namespace VideoOS.RemoteClient.Application.UI.ContextMenuBuilder
{
    public class MenuItemSendCameraToView
    {
        /// <summary>
        /// Applied to every item by the parameterless SetupMenuItem, together with the minimum
        /// width below.
        /// </summary>
        private const double _contextMenuFontSize = 12d;
        private const double _contextMenuMinWidth = 120d;
        /// <summary>
        /// Guid.Empty means the menu was built without a camera; every click handler checks for it
        /// and then returns without doing anything.
        /// </summary>
        private Guid _contextMenuShownForCameraId = Guid.Empty;
        /// <summary>
        /// May be null; only the floating-window and smart wall handlers pass it on, and the smart
        /// wall handler builds a camera view item when it is missing.
        /// </summary>
        private ViewItemBase _viewItem = null;
        /// <summary>
        /// Controller Manager.
        /// </summary>
        private IControllerManager _controllerManager = null;

        /// <summary>
        /// Create context menu building with potential camera
        /// </summary>
        /// <param name="camera">camera or null</param>
        /// <param name="viewItem">viewItem or null</param>
        public MenuItemSendCameraToView(Shared.ServerAPI.Camera camera, ViewItemBase viewItem)
        {
            // With a null camera the id stays empty, so the menus are still built but their clicks
            // have no effect.
            if (camera != null)
                _contextMenuShownForCameraId = camera.DeviceId;
            _viewItem = viewItem;
        }

        #region Send Camera To

        /// <summary>
        /// Builds all context menu items for sending a camera to a view.
        /// </summary>
        /// <param name="controllerManager"></param>
        /// <returns></returns>
        public IList<MenuItem> BuildSendCameraToMenuItems(IControllerManager controllerManager)
        {
            // Kept in a field because ContextMenuSendCameraToNewFloatingMenuItem_Click reads it
            // later; that handler would fail if this method had not run first.
            _controllerManager = controllerManager;
            IList<MenuItem> sendCameraToListMenuItems = new List<MenuItem>();
            // One enabler instance is shared by every visualized view item built below.
            CameraAndEmptyViewItemButtonEnabler enabler = new CameraAndEmptyViewItemButtonEnabler();

            var workroom = _controllerManager.MultiWindowController.GetMainWindowDisplayedView();
            // The main window gets an item only when it currently displays a view.
            if (workroom != null)
            {
                string headerText = string.Format(CultureInfo.CurrentCulture,
                    SystemPanelControlResources.ContextMenuSendCameraToMainWindowItemText,
                    VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(workroom.DisplayName, workroom.Shortcut));
                var sendCameraToViewMenuItem = CreateVisualizedViewMenuItem(headerText, null, null);
                sendCameraToViewMenuItem.ItemButtonEnabler = enabler;
                // The main window's workroom comes from Application.MainWindowManager, while
                // fullscreen and floating windows use their own window managers looked up by id.
                sendCameraToViewMenuItem.Initialize(Application.MainWindowManager.WorkroomController.SelectedWorkroom, workroom);
                sendCameraToViewMenuItem.ViewItemButtonClicked += ViewItemButtonClicked;
                sendCameraToListMenuItems.Add(sendCameraToViewMenuItem);
            }

            IList<Guid> fullScreenIds = _controllerManager.MultiWindowController.GetFullScreenWindowIds();
            // Each fullscreen window with a displayed view adds one item; windows whose view is
            // null are skipped.
            foreach (Guid id in fullScreenIds)
            {
                View v = _controllerManager.MultiWindowController.GetDisplayedView(id);
                if (v != null)
                {
                    string headerText = string.Format(CultureInfo.CurrentCulture,
                        SystemPanelControlResources.ContextMenuSendCameraToFullscreenWindowItemText,
                        VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(v.DisplayName, v.Shortcut));
                    var sendCameraToViewMenuItem = CreateVisualizedViewMenuItem(headerText, null, null);
                    sendCameraToViewMenuItem.ItemButtonEnabler = enabler;
                    sendCameraToViewMenuItem.Initialize(_controllerManager.MultiWindowController.GetWindowManager(id).WorkroomController.SelectedWorkroom, v);
                    sendCameraToViewMenuItem.ViewItemButtonClicked += ViewItemButtonClicked;
                    sendCameraToListMenuItems.Add(sendCameraToViewMenuItem);
                }
            }

            IList<Guid> floatingWindowIds = _controllerManager.MultiWindowController.GetFloatingWindowIds();
            // Floating windows follow the same pattern as fullscreen windows, only with a
            // different header text resource.
            foreach (Guid id in floatingWindowIds)
            {
                View v = _controllerManager.MultiWindowController.GetDisplayedView(id);
                if (v != null)
                {
                    string headerText = string.Format(CultureInfo.CurrentCulture,
                        SystemPanelControlResources.ContextMenuSendCameraToFloatingWindowItemText,
                        VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(v.DisplayName, v.Shortcut));
                    var sendCameraToViewMenuItem = CreateVisualizedViewMenuItem(headerText, null, null);
                    sendCameraToViewMenuItem.ItemButtonEnabler = enabler;
                    sendCameraToViewMenuItem.Initialize(_controllerManager.MultiWindowController.GetWindowManager(id).WorkroomController.SelectedWorkroom, v);
                    sendCameraToViewMenuItem.ViewItemButtonClicked += ViewItemButtonClicked;
                    sendCameraToListMenuItems.Add(sendCameraToViewMenuItem);
                }
            }

            // Looked up only to decide the enabled state; the item is added even when the action
            // is missing, so the list always has at least this last item.
            VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin newFloatingWindowAction = Actions.ActionsManager.GetAction(typeof(Actions.MultiWindowOpenFloatingWindowAction));
            var menuItemSendCameraToNewFloatingWindow = CreateMenuItem(SystemPanelControlResources.ContextMenuSendCameraToNewFloatingWindowItemText, null, ContextMenuSendCameraToNewFloatingMenuItem_Click);
            menuItemSendCameraToNewFloatingWindow.IsEnabled = newFloatingWindowAction != null;
            sendCameraToListMenuItems.Add(menuItemSendCameraToNewFloatingWindow);

            return sendCameraToListMenuItems;
        }

        /// <summary>
        /// Opens a new floating window showing the camera, using the globally selected window's
        /// workroom as the template and its live-or-playback mode.
        /// </summary>
        private void ContextMenuSendCameraToNewFloatingMenuItem_Click(Object sender, EventArgs e)
        {
            try
            {
                if (_contextMenuShownForCameraId != Guid.Empty)
                {
                    var templateWindowManager = _controllerManager.MultiWindowController.GetGlobalSelectedWindowManager();
                    var workroom = templateWindowManager.WorkroomController.SelectedWorkroom;
                    var value = WorkSpaceController.GetLiveOrPlaybackSelection(workroom);
                    Guid templateWaId = value.Item1;
                    WorkSpaceMode mode = value.Item2;
                    // The template id and mode come from the tuple returned by
                    // GetLiveOrPlaybackSelection, read as Item1 and Item2.
                    _controllerManager.MultiWindowController.ShowCameraInFloatingWindow(_contextMenuShownForCameraId, _viewItem, templateWaId, mode);
                }
            }
            catch (Controllers.MultiWindowController.FloatingWindowNoWorkroomsException)
            {
            }
        }

        /// <summary>
        /// Handler and icon may be null; callers in this class pass null for both and set the
        /// header only.
        /// </summary>
        private static VisualizedViewMenuItem CreateVisualizedViewMenuItem(object header, ImageSource icon, RoutedEventHandler handler)
        {
            VisualizedViewMenuItem menuItem = new VisualizedViewMenuItem();
            SetupMenuItem(menuItem, header, icon, handler);
            return menuItem;
        }

        /// <summary>
        /// Produces a bare item that has only the shared font size and minimum width, with no
        /// header or handler.
        /// </summary>
        public static MenuItem CreateMenuItem()
        {
            var menuItem = new MenuItem();
            SetupMenuItem(menuItem);
            return menuItem;
        }

        /// <summary>
        /// The top item is created only to collect its child monitor items for
        /// BuildSendToSmartWallMenuItems.
        /// </summary>
        private static SmartWallTopMenuItem CreateSmartWallTopMenuItem(object header, ImageSource icon)
        {
            SmartWallTopMenuItem menuItem = new SmartWallTopMenuItem();
            SetupMenuItem(menuItem, header, icon, null);
            return menuItem;
        }

        private static MenuItem CreateMenuItem(object header, ImageSource icon, RoutedEventHandler handler)
        {
            MenuItem menuItem = new MenuItem();
            SetupMenuItem(menuItem, header, icon, handler);
            return menuItem;
        }

        /// <summary>
        /// A non-null handler is attached to Click, and the header is always set.
        /// </summary>
        private static void SetupMenuItem(MenuItem menuItem, object header, ImageSource icon, RoutedEventHandler handler)
        {
            SetupMenuItem(menuItem);
            if (handler != null)
                menuItem.Click += new RoutedEventHandler(handler.Invoke);
            menuItem.Header = header;

            var innerBorder = new System.Windows.Controls.Border();
            bool isIcon = false;
            // An icon is wrapped in an Image inside a Border and set only when one is given;
            // otherwise Icon stays null from the base setup.
            if (icon != null)
            {
                var image = new System.Windows.Controls.Image { Source = icon };
                innerBorder.Child = image;
                isIcon = true;
            }
            if (isIcon)
                menuItem.Icon = innerBorder;
        }

        /// <summary>
        /// Also clears Icon, so this call removes any icon already present on the item.
        /// </summary>
        private static void SetupMenuItem(MenuItem menuItem)
        {
            menuItem.FontSize = _contextMenuFontSize;
            menuItem.MinWidth = _contextMenuMinWidth;
            menuItem.Icon = null;
        }

        /// <summary>
        /// e.Number is one-based; for example, Number 3 selects ViewItems[2] and grid index 2.
        /// </summary>
        private void ViewItemButtonClicked(object sender, ViewItemButtonClickedEventArgs e)
        {
            if (_contextMenuShownForCameraId != Guid.Empty)
            {
                ViewItemBase vib = e.View.ViewItems[e.Number - 1] as ViewItemBase;
                // Each lookup that yields null ends the handler silently: a non-ViewItemBase item,
                // no content holder for the workroom, or no containing grid.
                if (vib != null)
                {
                    ContentHolderBase ch = vib.GetContentHolder(e.Workroom);
                    if (ch != null)
                    {
                        var cg = ch.ContainingGrid;
                        if (cg != null)
                        {
                            // The grid receives the same zero-based index used for the ViewItems
                            // lookup, together with the recorded camera id.
                            cg.ShowCameraTemporarily(e.Number - 1, _contextMenuShownForCameraId);
                        }
                    }
                }
            }
        }

        #endregion

        #region Send Camera To Smartwall

        /// <summary>
        /// The header includes the smart wall name from OemResourceController, and monitor clicks
        /// are routed to SendToSmartWallMenuItem_MonitorClick.
        /// </summary>
        internal List<MenuItem> BuildSendToSmartWallMenuItems()
        {
            string headerText = string.Format(CultureInfo.CurrentCulture, SystemPanelControlResources.ContextMenuVideoWallItemText, Controllers.OemResourceController.Instance.SmartWallName);
            var smartwallTopMenuItem = CreateSmartWallTopMenuItem(headerText, SystemPanelControl.ContextMenuVideoWallImage);
            smartwallTopMenuItem.Initialize(false);
            smartwallTopMenuItem.MonitorClick += SendToSmartWallMenuItem_MonitorClick;

            var tmpList = new List<MenuItem>();
            // The children are copied into a new list so they can be sorted and returned without
            // the top item itself.
            foreach (MenuItem menuItem in smartwallTopMenuItem.Items)
                tmpList.Add(menuItem);

            // Sorted by the text of each header using StringLogicalComparer.
            tmpList.Sort((x, y) => StringLogicalComparer.Compare(x.Header.ToString(), y.Header.ToString()));
            return tmpList;
        }

        /// <summary>
        /// Uses Application.ControllerManager directly rather than the stored field, so it does not
        /// depend on BuildSendCameraToMenuItems having run.
        /// </summary>
        void SendToSmartWallMenuItem_MonitorClick(object sender, MonitorClickedEventArgs e)
        {
            var monitor = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(e.View.Id);
            // A monitor that cannot be found, or that has no parent wall, ends the handler, since
            // SetViewItem needs both ids.
            if (monitor == null || monitor.Parent == null)
                return;

            ViewItemBase viewItem = _viewItem;
            // When the menu came from the camera list there is no view item, so a camera view item
            // is generated with the recorded id as both its default and current camera.
            if (viewItem == null && _contextMenuShownForCameraId != Guid.Empty)
            {
                // No view item, but camera selected in camera list
                VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem cvi = (VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                cvi.DefaultCameraId = _contextMenuShownForCameraId;
                cvi.CameraId = _contextMenuShownForCameraId;
                viewItem = cvi;
            }

            // Reached when neither a view item nor a camera was given; there is nothing to send.
            if (viewItem == null)
                return;

            View oldview; // when camera is dragged, the view changes - return it back
            oldview = null;
            try
            {
                // The selected view is read before SetViewItem so it can be reselected afterwards;
                // a NullReferenceException leaves oldview null and skips the restore.
                oldview = Application.ControllerManager.ApplicationController.GlobalViewSelection.SelectedView;
            }
            catch (System.NullReferenceException)
            {
            } // Happens when the context menu is displayed on window load
            // Wall and monitor ids come from the monitor found above, and the one-based tile
            // number is converted to a zero-based index.
            Application.ControllerManager.ApplicationController.VideoWallManager.SetViewItem(monitor.Parent.Id, monitor.Id, viewItem, e.Number - 1);

            // The earlier view is reselected at window level with false as the second argument; a
            // NullReferenceException during this is ignored.
            if (oldview != null)
            {
                try
                {
                    ((IViewSelector)Application.ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewSelector).SetSelectedView(oldview, false, SelectionSetterLevel.Window);
                }
                catch (System.NullReferenceException)
                {
                } // Happens when the context menu is displayed on window load
            }
        }

        #endregion
    }
}
