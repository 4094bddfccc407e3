/*
 * Builds the WPF context menus for a video wall monitor tile and for one cell inside it, and
 * handles their clicks. The constructor takes the application controller, the multi-window
 * controller and the video wall manager from the workroom's controller manager. It also stores the
 * monitor id, video wall id, permission, an element for resource lookup and a view item; every
 * builder and handler reads these fields. The handlers look the monitor up again by id when
 * clicked and pass the action to the video wall manager or the multi-window controller. Two nested
 * comparers set the order of the layout groups and layouts in the change-layout submenu.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Common.Telemetry;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Plugin.VideoWall.Resources.Strings;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements
{
    internal class ContextMenuHandling
    {

        /// <summary>
        /// Built from the process-wide logger factory under the client log name; only
        /// removeFromView_Click writes to it.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
        [NotNull] private IWorkroom _workroom;
        [NotNull] private IApplicationController _appController;
        [NotNull] private VideoWallManager _videoWallManager;
        [NotNull] private IMultiWindowController _multiController;
        private VideoWallViewItem _viewItem;
        private Permission _permission;

        /// <summary>
        /// Only used as the starting point for TryFindResource when loading menu icons by key. A
        /// key that is not found gives a null bitmap, not an exception.
        /// </summary>
        FrameworkElement _anyFrameworkElement;
        Guid _monitorId;
        Guid _videoWallId;

        public ContextMenuHandling([NotNull] IWorkroom workroom, Guid monitorId, Guid videoWallId, Permission permission, FrameworkElement element, VideoWallViewItem viewItem)
        {
            // Checked first because the next lines dereference its WindowManager.
            workroom.NullCheck();

            _workroom = workroom;

            // The controllers are read once, here. monitorConnectMenuItem_Click is the one place
            // that still goes through _workroom at click time, to reach MonitorViewState.
            IControllerManager controllers = _workroom.WindowManager.ControllerManager;
            _appController = controllers.ApplicationController;
            _multiController = controllers.MultiWindowController;
            _videoWallManager = controllers.ApplicationController.VideoWallManager;

            _monitorId = monitorId;
            _videoWallId = videoWallId;
            _permission = permission;

            _anyFrameworkElement = element;
            _viewItem = viewItem;
        }

        /// <summary>
        /// Create a specific menu for the monitor
        /// Show options available for a full monitor and not for a single view
        /// </summary>
        internal ContextMenu CreateMonitorMainMenu()
        {
            ContextMenu contextMenu = new ContextMenu()
            {
                FlowDirection = RtlUtility.SelectedFlowDirection,
            };
            contextMenu.SnapsToDevicePixels = true;

            // An unknown monitor id falls back to Monitor.NotAnObject, so the IsConnected reads
            // below never hit null.
            var monitor = _videoWallManager.GetMonitorById(_monitorId) ?? Monitor.NotAnObject;

            MenuItem menuItem;
            // Clear view
            if (_permission.HasFlag(Permission.ReadWrite))
            {
                VideoOSIconBitmapSource icon = new VideoOSIconBitmapSource()
                {
                    BitmapSource = _anyFrameworkElement.TryFindResource("ImgClearView") as System.Windows.Media.Imaging.BitmapImage
                };
                menuItem = CreateMenuItem(icon, clearViewItem_Click, VideoWallResources.ContextMenuClearView);
                // Clear view stays visible but is disabled while the monitor is disconnected. The
                // same flag is passed to the change-layout submenu.
                menuItem.IsEnabled = monitor.IsConnected;
                contextMenu.Items.Add(menuItem);

                MenuItem changeMenuItem = CreateChangeViewLayout(monitor.IsConnected);
                contextMenu.Items.Add(changeMenuItem);
            }


            MenuItem menuItem_SendViewTo = CreateSendViewTo();
            contextMenu.Items.Add(menuItem_SendViewTo);

            // The title reflects the connected state at build time. The item has no icon.
            var monitorConnectMenuItem = CreateMenuItem(null, monitorConnectMenuItem_Click, GetMonitorConnectMenuItemTitle(monitor.IsConnected));
            contextMenu.Items.Add(monitorConnectMenuItem);

            return contextMenu;
        }

        /// <summary>
        /// Returns the opposite action to the current state: a disconnected monitor offers
        /// "connect" and a connected one offers "disconnect".
        /// </summary>
        private string GetMonitorConnectMenuItemTitle(bool isConnected)
        {
            if (!isConnected)
            {
                return VideoWallResources.MonitorTileMenuConnectMonitor;
            }
            return VideoWallResources.MonitorTileMenuDisconnectMonitor;
        }

        private void monitorConnectMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The monitor is fetched again by id instead of using the one seen when the menu was
            // built, so the toggle works from the current state.
            var monitor = _videoWallManager.GetMonitorById(_monitorId) ?? Monitor.NotAnObject;
            var monitorTarget = new MonitorViewStateTarget(_workroom, _videoWallId, _monitorId, true);
            // Asks for the negation of the current state, then refreshes the clicked item's header
            // through GetMonitorConnectMenuItemTitle so the open menu shows new text.
            _workroom.WindowManager.ControllerManager.MonitorViewState.SetConnectedState(monitorTarget, !monitor.IsConnected);
            (sender as MenuItem).Header = GetMonitorConnectMenuItemTitle(!monitor.IsConnected);
        }


        /// <summary>
        /// Create specific menu for the cell
        /// Show options available for monitor cell
        /// </summary>
        internal ContextMenu CreateMonitorCellMenu()
        {
            ContextMenu cm = new ContextMenu();
            cm.SnapsToDevicePixels = true;

            // The cell menu has a single entry and only with ReadWrite. Without it an empty
            // ContextMenu is returned.
            if (_permission.HasFlag(Permission.ReadWrite))
            {
                VideoOSIconBitmapSource imgRemoveFromView = new VideoOSIconBitmapSource()
                {
                    BitmapSource = _anyFrameworkElement.TryFindResource("ImgRemoveFromView") as System.Windows.Media.Imaging.BitmapImage
                };

                MenuItem menuItem = CreateMenuItem(imgRemoveFromView, removeFromView_Click, VideoWallResources.ContextMenuRemoveItemFromView);

                // The enabled state comes from the monitor found by _monitorId. The click handler
                // instead resolves the monitor from the view id in the cell's Tag.
                var monitor = _videoWallManager.GetMonitorById(_monitorId) ?? Monitor.NotAnObject;
                menuItem.IsEnabled = monitor.IsConnected;
                cm.Items.Add(menuItem);

            }

            return cm;
        }


        /// <summary>
        /// Helper to create menu item
        /// </summary>
        private static MenuItem CreateMenuItem(VideoOSIconSourceBase iconImage, RoutedEventHandler handler, object header)
        {
            // A null handler leaves Click unsubscribed, which is used for items that only open a
            // submenu. A null icon leaves Icon unset.
            MenuItem menuItem = new MenuItem()
            {
                FontSize = Constants.ContextMenuFontSize,
                MinWidth = Constants.ContextMenuMinWidth,
                Header = header,
                VerticalAlignment = VerticalAlignment.Center
            };

            if (handler != null)
            {
                // Subscribes a new delegate bound to handler.Invoke. Removing the original handler
                // from Click later would not match this delegate.
                menuItem.Click += handler.Invoke;
            }

            if (iconImage != null)
            {
                VideoOSIcon image = new VideoOSIcon(){IconSource = iconImage };
                menuItem.Icon = image;
            }

            return menuItem;
        }

        /// <summary>
        /// Helper: Define new view layout
        /// Show a list of available layouts that the current view can change to
        /// </summary>
        private MenuItem CreateChangeViewLayout(bool isEnabled)
        {
            VideoOSIconBitmapSource imgLayout = new VideoOSIconBitmapSource()
            {
                BitmapSource = _anyFrameworkElement.TryFindResource("ImgChangeView") as System.Windows.Media.Imaging.BitmapImage
            };

            MenuItem menuItem = CreateMenuItem(imgLayout, null, VideoWallResources.ContextMenuChangeViewLayout);

            // Disabling the parent also blocks access to its whole submenu. Each group item below
            // gets the same flag.
            menuItem.IsEnabled = isEnabled;

            // If any of these collections is missing, the item is returned with no submenu
            // entries.
            if (_appController != null && _appController.ViewLayoutGroups != null && _appController.ViewLayoutGroups.Values != null && _appController.ViewLayouts != null)
            {
                // The dictionary values are copied into a list so they can be sorted; the
                // controller's collection is left as is.
                List<ViewLayoutGroup> viewLayoutGroups = new List<ViewLayoutGroup>(_appController.ViewLayoutGroups.Values);
                viewLayoutGroups.Sort(new ViewLayoutGroupComparer());
                foreach (var viewLayoutGroup in viewLayoutGroups)
                {
                    MenuItem subItem = CreateMenuItem(null, null, viewLayoutGroup.Name);
                    // The group id is stored in Tag, but nothing in this class reads it back.
                    subItem.Tag = viewLayoutGroup.Id;
                    subItem.IsEnabled = isEnabled;
                    List<ViewLayoutBase> filteredLayouts = new List<ViewLayoutBase> { };
                    foreach (ViewLayoutBase layout in _appController.ViewLayouts)
                    {
                        // Each group scans every layout, keeping those that are not
                        // UnknownViewLayout and whose ViewLayoutGroupId matches this group.
                        if (layout is UnknownViewLayout == false && layout.ViewLayoutGroupId == viewLayoutGroup.Id)
                        {
                            filteredLayouts.Add(layout);
                        }
                    }
                    // Ordered by Size and then by display name (see ViewLayoutComparer).
                    filteredLayouts.Sort(new ViewLayoutComparer());
                    MenuItem viewLayoutItem = null;
                    foreach (var viewLayoutBase in filteredLayouts)
                    {
                        // Only layouts whose source is Server become clickable entries. A group
                        // with none still appears, as an empty submenu.
                        if (viewLayoutBase.Source == ViewLayoutBase.ViewLayoutSource.Server)
                        {
                            viewLayoutItem = CreateMenuItem(viewLayoutBase.IconSource, layoutBaseItem_Click, viewLayoutBase.DisplayName);
                            // layoutBaseItem_Click reads this CustomId back to find the layout.
                            viewLayoutItem.Tag = viewLayoutBase.CustomId;
                            // Enabled per layout from IsAllowedForNewViews, separately from the
                            // isEnabled flag of the parents.
                            viewLayoutItem.IsEnabled = viewLayoutBase.IsAllowedForNewViews;
                            subItem.Items.Add(viewLayoutItem);
                        }
                    }
                    menuItem.Items.Add(subItem);
                }
            }
            return menuItem;
        }

        /// <summary>
        /// Helper: Define Send view to floating window
        /// </summary>
        private MenuItem CreateSendViewTo()
        {
            VideoOSIconSourceBase iconSendView = new VideoOSIconBitmapSource()
            {
                BitmapSource = _anyFrameworkElement.TryFindResource("ImgMapSendToWindow") as System.Windows.Media.Imaging.BitmapImage
            };

            MenuItem sendViewTo = CreateMenuItem(iconSendView, null, VideoWallResources.ContextMenuSendViewTo);

            // Screen entries are added only when the controller and its primary screen exist.
            // Otherwise the submenu holds just the separator and the floating-window entry.
            if (_multiController != null)
            {
                if (_multiController.PrimaryScreen != null)
                {
                    MenuItem primaryScreenSendViewTo = CreateMenuItem(null, sendViewToItem_Click, _multiController.PrimaryScreen.DisplayName);
                    // The int ScreenIndex in Tag is how sendViewToItem_Click maps the click back
                    // to a screen.
                    primaryScreenSendViewTo.Tag = _multiController.PrimaryScreen.ScreenIndex;
                    sendViewTo.Items.Add(primaryScreenSendViewTo);

                    MenuItem secondaryScreenSendViewTo = null;

                    if (_multiController.SecondaryScreens != null && _multiController.SecondaryScreens.Length > 0)
                    {
                        // The separator between the primary and secondary screens is added only
                        // when there is at least one secondary screen.
                        Separator secondaryScreenSeparator = new Separator();
                        sendViewTo.Items.Add(secondaryScreenSeparator);

                        foreach (var screenInfo in _multiController.SecondaryScreens)
                        {
                            secondaryScreenSendViewTo = CreateMenuItem(null, sendViewToItem_Click, screenInfo.DisplayName);
                            secondaryScreenSendViewTo.Tag = screenInfo.ScreenIndex;
                            sendViewTo.Items.Add(secondaryScreenSendViewTo);
                        }
                    }
                }
            }

            // This separator is always added, so with no screen entries the submenu begins with
            // it.
            Separator separator = new Separator();
            sendViewTo.Items.Add(separator);

            // This entry gets no Tag, so its click finds no screen and opens a floating window.
            MenuItem sendViewToFloating = CreateMenuItem(null, sendViewToItem_Click, VideoWallResources.ContextMenuSendToFloatingWindow);
            sendViewTo.Items.Add(sendViewToFloating);

            return sendViewTo;
        }

        /// <summary>
        /// "SendViewToItem" menu item event handler.
        /// A context menu was invoked from a View.
        /// Send view to a full screen window or a floating window
        /// </summary>
        private void sendViewToItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;


            if (item != null)
            {
                // int.MinValue marks "no screen index". A null or non-int Tag leaves it in place.
                int screenIndex = int.MinValue;
                if (item.Tag is int)
                {
                    screenIndex = (int)item.Tag;
                }

                MultiWindowController.ScreenInfo screenInfo = null;
                // The primary screen is checked first, then each secondary screen until an index
                // matches. Example: Tag 2, primary index 0, secondaries 1 and 2 selects secondary
                // 2. An index that matches nothing leaves screenInfo null, which falls through to
                // a floating window.
                if (screenIndex != int.MinValue && _multiController != null)
                {
                    if (_multiController.PrimaryScreen != null)
                    {
                        if (_multiController.PrimaryScreen.ScreenIndex == screenIndex)
                        {
                            screenInfo = _multiController.PrimaryScreen;
                        }
                        else if (_multiController.SecondaryScreens != null && _multiController.SecondaryScreens.Length > 0)
                        {
                            foreach (var mScreenInfo in _multiController.SecondaryScreens)
                            {
                                if (mScreenInfo.ScreenIndex == screenIndex)
                                {
                                    screenInfo = mScreenInfo;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Only the view currently on this monitor is sent. If it is null or not a View,
                // the click does nothing.
                View view = _videoWallManager.GetViewOnMonitor(_monitorId) as View;
                if (view != null)
                {
                    if (screenInfo != null)
                    {
                        _multiController.OpenFullScreenWindow(view, screenInfo);
                    }
                    else
                    {
                        // With no matched screen, the view opens as a floating window in Live mode
                        // with an empty id.
                        _multiController.OpenFloatingWindow(view, Guid.Empty, WorkSpaceMode.Live);
                    }
                }
            }
        }

        /// <summary>
        /// ViewLayout event handler. Changes ViewLayout of Tile (Video Monitor) 
        /// </summary>
        private void layoutBaseItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null && _appController != null && _appController.ViewLayouts != null)
            {
                // A missing or non-Guid Tag leaves Guid.Empty, which matches only a layout whose
                // CustomId is empty.
                Guid customId = Guid.Empty;
                if (item.Tag is Guid)
                {
                    customId = (Guid)item.Tag;
                }

                ViewLayoutBase selectedViewLayout = null;
                // The scan does not stop at the first match, so if several layouts share a
                // CustomId the last one wins.
                foreach (ViewLayoutBase viewLayout in _appController.ViewLayouts)
                {
                    if (viewLayout.CustomId == customId)
                    {
                        selectedViewLayout = viewLayout;
                    }
                }
                if (selectedViewLayout != null)
                {
                    // The layout change targets this wall and monitor by the selected layout's
                    // CustomId.
                    _videoWallManager.ChangeViewLayout(_videoWallId, _monitorId, selectedViewLayout.CustomId);
                }
            }
        }

        /// <summary>
        /// Get the UI element where the menu item was invoked from
        /// </summary>
        /// <param name="item">MenuItem</param>
        /// <returns>UI Element</returns>
        private static FrameworkElement GetContextMenuTarget(MenuItem item)
        {
            // Walks up Parent links from the clicked item until it reaches the MenuItem that sits
            // directly in a ContextMenu. The walk stops early when a parent is not a MenuItem.
            MenuItem rootParent = item;
            while (!(rootParent.Parent is ContextMenu))
            {
                rootParent = rootParent.Parent as MenuItem;
                if (rootParent == null || rootParent.Parent == null)
                {
                    break;
                }
            }

            if (rootParent.Parent is ContextMenu)
            {
                // PlacementTarget is the element the menu was opened on; for the cell menu that is
                // the cell carrying the cell data in its Tag.
                return ((ContextMenu)rootParent.Parent).PlacementTarget as FrameworkElement;
            }

            return null;
        }

        /// <summary>
        /// Removes the View from a Monitor Cell
        /// </summary>
        private void removeFromView_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;

            if (item != null)
            {
                // Acts only when the item sits directly in a ContextMenu, which is the layout
                // CreateMonitorCellMenu builds.
                ContextMenu cm = item.Parent as ContextMenu;
                if (cm != null)
                {
                    var fe = GetContextMenuTarget(item);
                    if (fe != null)
                    {
                        try
                        {
                            // A Tag of any other type gives null here, and nothing is cleared.
                            var tag = fe.Tag as VideoWallMonitorCellData;

                            if (_videoWallManager != null && tag != null)
                            {
                                // The monitor is resolved from the cell's view id, not from
                                // _monitorId.
                                Monitor monitor = _videoWallManager.GetMonitorByViewId(tag.ViewId);
                                if (monitor != null && _videoWallManager != null && _viewItem != null)
                                {
                                    // Clears one cell, addressed by the view item's
                                    // SelectedVWGuid, the resolved monitor and the cell id from
                                    // the Tag.
                                    _videoWallManager.ClearViewItem(_viewItem.SelectedVWGuid, monitor, tag.CellId);
                                }
                            }
                        }
                        catch (InvalidCastException E)
                        {
                            _logger.LogError(E, "{SmartWallName}: A cell in a monitor did not have its tag set correctly. This was the error message: {ExceptionMessage}", OemResourceController.Instance.SmartWallName, E.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ClearViewItem event handler of context menu.
        /// Clears skeleton from stretched view.
        /// </summary>
        private void clearViewItem_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the cell menu, this clears the whole view on the monitor. An unknown id
            // passes Monitor.NotAnObject to ClearView.
            Monitor monitor = _videoWallManager.GetMonitorById(_monitorId) ?? Monitor.NotAnObject;
            _videoWallManager.ClearView(_videoWallId, monitor);
        }

        /// <summary>
        /// Helper class used for sorting ViewLayoutGroups
        /// Predefined ViewLayertGroups should always be sorted before the custom groups
        /// </summary>
        private class ViewLayoutGroupComparer : Comparer<ViewLayoutGroup>
        {
            /// <summary>
            /// When comparing the x and y objects, the following rule should apply:
            /// if x has a predefined groupId but y doesn't then y should be sorted before x
            /// if y has a predefined groupId but x doesn't then x should be sorted before y
            /// in all other cases x should be sorted first based on groupId and then name
            /// </summary>
            public override int Compare(ViewLayoutGroup x, ViewLayoutGroup y)
            {
                // A group counts as predefined when its id is a key in PredefinedLayoutGroups.
                bool groupXIsPredefined = Data.ViewLayout.ViewLayoutGroupConstants.PredefinedLayoutGroups.ContainsKey(x.Id);
                bool groupYIsPredefined = Data.ViewLayout.ViewLayoutGroupConstants.PredefinedLayoutGroups.ContainsKey(y.Id);
                // Different ids: predefined before custom returns -1, custom before predefined
                // returns 1. Two predefined or two custom groups are compared by name. Equal ids
                // are also compared by name.
                if (x.Id != y.Id)
                {
                    if (groupXIsPredefined)
                    {
                        if (!groupYIsPredefined)
                        {
                            return -1;
                        }
                        return VideoOS.Universal.Utilities.Comparison.StringLogicalComparer.Compare(x.Name, y.Name);
                    }
                    else
                    {
                        if (groupYIsPredefined)
                        {
                            return 1;
                        }
                    }
                }
                return VideoOS.Universal.Utilities.Comparison.StringLogicalComparer.Compare(x.Name, y.Name);
            }
        }

        private class ViewLayoutComparer : Comparer<ViewLayoutBase>
        {
            public override int Compare(ViewLayoutBase x, ViewLayoutBase y)
            {

                // A smaller Size sorts first. Equal sizes fall back to comparing DisplayName.
                if (x.Size < y.Size)
                {
                    return -1;
                }

                if (x.Size > y.Size)
                {
                    return 1;
                }

                return VideoOS.Universal.Utilities.Comparison.StringLogicalComparer.Compare(x.DisplayName, y.DisplayName);

            }
        }

    }
}
