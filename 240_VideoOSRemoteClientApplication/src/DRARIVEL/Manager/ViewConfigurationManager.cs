using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager.resources;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// Manager to handle view and setup configuration
    /// </summary>
    internal class ViewConfigurationManager
    {
        /// <summary>
        /// Every method below dereferences this without a null check, so it must be set before any
        /// of them is called.
        /// </summary>
        private static IControllerManager _controllerManager = null;

        /// <summary>
        /// One fixed ServerId is stamped on every Item this class builds, so items can be matched
        /// by ObjectId alone.
        /// </summary>
        private static ServerId _serverId = new ServerId("SC", "localhost", 80, Guid.Empty);

        /// <summary>
        /// Gets or sets the currently active IControllerManager
        /// </summary>
        internal static IControllerManager ControllerManager
        {
            get
            {
                return _controllerManager;
            }

            set
            {
                _controllerManager = value;
            }
        }

        /// <summary>
        /// Gets the ServerId of the MeltaLio Smart Client
        /// </summary>
        internal static ServerId ServerId
        {
            get { return _serverId; }
        }
        #region Screens

        /// <summary>
        /// Get the list of Screens
        /// use this to setup the SC Screens/Keys/Windows/Panes/Views tree
        /// </summary>
        /// <returns></returns>
        internal static List<VideoOS.Platform.Item> GetScreens()
        {
            List<Item> items = new List<Item>();
            Item item = new Item(_serverId, _controllerManager.MultiWindowController.PrimaryScreen.DisplayName, VideoOS.Platform.FolderType.No, Kind.Screen);
            // The primary screen always gets id "0". Secondary screens use their ScreenIndex as
            // the id.
            item.Properties["Id"] = "0";
            item.FQID.ObjectIdString = "0";
            items.Add(item);
            MultiWindowController.ScreenInfo[] screens = _controllerManager.MultiWindowController.SecondaryScreens;
            // SecondaryScreens may be null, and then only the primary screen is listed.
            if (screens != null)
            {
                foreach (MultiWindowController.ScreenInfo screenInfo in screens)
                {
                    item = new Item(_serverId, screenInfo.DisplayName, VideoOS.Platform.FolderType.No, Kind.Screen);
                    item.Properties["Id"] = screenInfo.ScreenIndex.ToString() ?? "";
                    item.FQID.ObjectIdString = screenInfo.ScreenIndex.ToString() ?? "";
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Find the Screen matching the given FQID
        /// </summary>
        /// <returns>The found Screen - or null</returns>
        internal static Item FindScreen(FQID fqid)
        {
            int ix;
            // Id "0" always rebuilds the primary screen item. Other ids must parse as int, or the
            // result is null.
            if (fqid.ObjectIdString == "0")
            {
                Item item = new Item(_serverId, _controllerManager.MultiWindowController.PrimaryScreen.DisplayName, VideoOS.Platform.FolderType.No, Kind.Screen);
                item.Properties["Id"] = "0";
                item.FQID.ObjectIdString = "0";
                return item;
            }
            else if (int.TryParse(fqid.ObjectIdString, out ix))
            {
                ix -= 1; // Primary Screen is index 0
                if (ix >= 0 && ix < _controllerManager.MultiWindowController.SecondaryScreens.Length)
                {
                    MultiWindowController.ScreenInfo screenInfo = _controllerManager.MultiWindowController.SecondaryScreens[ix];
                    Item item = new Item(_serverId, screenInfo.DisplayName, VideoOS.Platform.FolderType.No, Kind.Screen);
                    item.Properties["Id"] = screenInfo.ScreenIndex.ToString() ?? "";
                    item.FQID.ObjectIdString = screenInfo.ScreenIndex.ToString() ?? "";
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region Windows

        /// <summary>
        /// Get the list of Windows
        /// use this to setup the SC Views/Layouts/Stream/Windows tree
        /// </summary>
        /// <returns></returns>
        internal static List<VideoOS.Platform.Item> GetWindows()
        {
            List<Item> items = new List<Item>();

            ConfigItem item = new ConfigItem(ServerId, Strings.MainWindowItemText, VideoOS.Platform.FolderType.No, Kind.Window);
            // The main window is identified by the Kind.Window guid itself. FindWindow and
            // SetCameraInView rely on this to recognise it.
            item.FQID.ObjectId = Kind.Window;
            AddMainwindowProperties(item);
            VideoOS.RemoteClient.Application.Data.Configuration.View view = _controllerManager.MultiWindowController.GetMainWindowDisplayedView();
            // With no displayed view, the main window item is still returned, just without a
            // child.
            if (view != null)
            {
                item.AddChild(new SCViewAndLayoutItem(view.Parent, view));
            }
            items.Add(item);
            // Full-screen windows come before floating ones in the list. Each uses its window id
            // as ObjectId.
            foreach (Guid id in _controllerManager.MultiWindowController.GetFullScreenWindowIds())
            {
                DetachedViewWindow windowEx = _controllerManager.MultiWindowController.GetWindow(id);
                ConfigItem secondarywindow = new ConfigItem(ServerId, Strings.FullscreenWindowItemText, VideoOS.Platform.FolderType.No, Kind.Window);
                AddLocationSizeProperties(secondarywindow, windowEx);
                secondarywindow.FQID.ObjectId = id;
                secondarywindow.AddChild(new SCViewAndLayoutItem(windowEx.DisplayedView.Parent, windowEx.DisplayedView));
                items.Add(secondarywindow);
            }
            foreach (Guid id in _controllerManager.MultiWindowController.GetFloatingWindowIds())
            {
                DetachedViewWindow windowEx = _controllerManager.MultiWindowController.GetWindow(id);
                ConfigItem secondarywindow = new ConfigItem(ServerId, Strings.FloatingWindowItemText, VideoOS.Platform.FolderType.No, Kind.Window);
                secondarywindow.FQID.ObjectId = id;
                AddLocationSizeProperties(secondarywindow, windowEx);
                if (windowEx.DisplayedView != null)
                {
                    // there can just not be any visible view at all - e.g. we could event open a standby Floating window - which will not have any views at all
                    secondarywindow.AddChild(new SCViewAndLayoutItem(windowEx.DisplayedView.Parent, windowEx.DisplayedView));
                }
                items.Add(secondarywindow);
            }
            return items;
        }

        /// <summary>
        /// Get the Window matching the given FQID
        /// </summary>
        /// <returns>The found Window - or null</returns>
        [CanBeNull]
        internal static Item FindWindow(FQID fqid)
        {
            return FindWindow(fqid.ObjectId);
        }

        /// <summary>
        /// Get the Window matching the given FQID
        /// </summary>
        /// <returns>The found Window - or null</returns>
        [CanBeNull]
        internal static Item FindWindow(Guid windowId)
        {
            return FindWindow(windowId, false);
        }

        /// <summary>
        /// Get the Window matching the given FQID
        /// </summary>
        /// <returns>The found Window - or null</returns>
        [CanBeNull]
        internal static Item FindWindow(Guid windowId, bool lookupUnregisteredWindows)
        {
            // For the main window the item name is the primary screen's display name, not the
            // main-window text that GetWindows uses.
            if (windowId == Kind.Window)
            {
                VideoOS.RemoteClient.Application.Data.Configuration.View view = _controllerManager.MultiWindowController.GetMainWindowDisplayedView();

                ConfigItem item = new ConfigItem(ServerId, _controllerManager.MultiWindowController.PrimaryScreen.DisplayName, VideoOS.Platform.FolderType.No, Kind.Window);
                item.FQID.ObjectId = Kind.Window;
                AddMainwindowProperties(item);
                if (view != null)
                {
                    item.AddChild(new SCViewAndLayoutItem(view.Parent, view));
                }
                return item;
            }
            // lookupUnregisteredWindows is passed through so that callers can also reach windows
            // not in the regular registry.
            DetachedViewWindow window = _controllerManager.MultiWindowController.GetWindowEx(windowId, lookupUnregisteredWindows);
            if (window != null)
            {
                IWorkroom workroom = window.WindowManager.WorkroomController.SelectedWorkroom;
                VideoOS.RemoteClient.Application.Data.Configuration.View view = workroom.ViewSelector.SelectedView;
                // A detached window whose selected workroom has no selected view is reported as
                // not found, even though GetWindows lists it.
                if (view != null)
                {
                    ConfigItem item = new ConfigItem(ServerId, "", VideoOS.Platform.FolderType.No, Kind.Window);
                    item.FQID.ObjectId = windowId;
                    // The detached window item is named after its selected view.
                    item.Name = view.DisplayName;
                    AddLocationSizeProperties(item, window);
                    item.AddChild(new SCViewAndLayoutItem(view.Parent, view));
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Use this to move a Camera into the View in Smart Client
        /// The easiest way to find out how is to right click on a camera in Smart Client and choose the "Copy to... Smart Client View" item - see your log file for values
        /// </summary>
        /// <param name="fqid">Window if. Leave empty or null for MainWindow</param>
        /// <param name="ix">For a grid based view this is the view item index (counting from 0)</param>
        /// <param name="cameraId">The id of the camera to move into view</param>
        /// <param name="streamId">The id of the stream to move into view</param>
        internal static void SetCameraInView(FQID fqid, int ix, Guid cameraId, Guid streamId)
        {
            VideoOS.RemoteClient.Application.Data.Configuration.View view = null;
            // A null fqid, or the main window's ObjectId (Kind.Window), targets the main window.
            // Any other id is looked up among the detached windows.
            if (fqid == null || fqid.ObjectId == VideoOS.Platform.Kind.Window)
            {
                view = _controllerManager.MultiWindowController.GetMainWindowDisplayedView();
                if (view != null)
                {
                    // An ix at or beyond the view's item count, a missing view, or a missing
                    // window makes this a silent no-op. Callers get no failure signal.
                    if (view.ViewItems.Count > ix)
                    {
                        if (view.ViewItems[ix] is ViewItemBase viewItem)
                        {
                            // The main window shows the camera through the content holder's
                            // containing grid. Detached windows do it through the window itself.
                            ContentHolderBase ch = viewItem.GetMainWindowContentHolder();
                            if (ch != null)
                            {
                                ch.ContainingGrid.ShowCameraTemporarily(ix, cameraId, streamId);
                            }
                        }
                    }
                }
            }
            else
            {
                DetachedViewWindow window = _controllerManager.MultiWindowController.GetWindow(fqid.ObjectId);
                if (window != null)
                {
                    view = window.DisplayedView;
                }
                // View stays null when no window was found, so window is never dereferenced as
                // null below.
                if (view != null)
                {
                    if (view.ViewItems.Count > ix)
                    {
                        window.ShowCameraTemporarily(ix, cameraId, streamId);
                    }
                }
            }
        }

        /// <summary>
        /// Use this to add window size and position properties to the Item properties.
        /// </summary>
        /// <param name="item">The Item to add the MainWindow properties to.</param>
        private static void AddMainwindowProperties(VideoOS.Platform.Item item)
        {
            // WPF window objects belong to the dispatcher thread, so the read goes through the
            // dispatcher. Callers may come from any thread.
            System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Action(() =>
            {
                Window window = System.Windows.Application.Current.MainWindow;
                AddLocationSizePropertiesForWindow(item, window);
            }));
        }

        /// <summary>
        /// Use this to add secondary window size and position properties to the Item properties.
        /// </summary>
        /// <param name="secondarywindow">The Secondary Item to add the positon and szie.</param>
        /// <param name="detachedViewWindow">The Secondary window to get the properties from.</param>
        private static void AddLocationSizeProperties(ConfigItem secondarywindow, DetachedViewWindow detachedViewWindow)
        {
            // This goes through the dispatcher for the same reason as the main window: the
            // detached window is a WPF object bound to the UI thread.
            System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Action(() =>
            {
                AddLocationSizePropertiesForWindow(secondarywindow, detachedViewWindow);
            }));
        }

        private static void AddLocationSizePropertiesForWindow(Item item, Window window)
        {
            NativeMethods.WINDOWINFO windowInfo = NativeMethods.GetWindowInfo(window);
            // Maximized windows get no side border correction; otherwise the system border width
            // is added back into the reported location and size.
            int borderSize = window.WindowState == WindowState.Maximized ? 0 : (int)SystemParameters.BorderWidth;
            // Only a maximized window gets the vertical border correction, which shifts Y down and
            // shrinks the height.
            int bottomBorderSize = window.WindowState == WindowState.Maximized ? (int)windowInfo.cyWindowBorders : 0;
            // Based on observation, it seems that the position do not include the borders on the left, on the right and at the top.
            // The new values of the height and width have changed from the WPF height and width due to constraints by the owner window.
            Point size = new Point(windowInfo.rcWindow.Left + windowInfo.cxWindowBorders - borderSize, windowInfo.rcWindow.Top + bottomBorderSize);
            // With Left 100, Top 50, width 1000, height 800, cxWindowBorders 8, cyWindowBorders 8
            // and a border width of 4, a normal window reports X 104, Y 50, Width 992 and Height
            // 796. Maximized, it reports X 108, Y 58, Width 984 and Height 784.
            Size position = new Size(windowInfo.rcWindow.GetWidth() - 2 * windowInfo.cxWindowBorders + 2 * borderSize, windowInfo.rcWindow.GetHeight() - windowInfo.cyWindowBorders - bottomBorderSize + borderSize);

            // Values are truncated to int and written with the invariant culture, so readers must
            // parse them with the invariant culture too.
            item.Properties["Location.X"] = ((int)size.X).ToString(CultureInfo.InvariantCulture);
            item.Properties["Location.Y"] = ((int)size.Y).ToString(CultureInfo.InvariantCulture);
            item.Properties["Size.Width"] = ((int)position.Width).ToString(CultureInfo.InvariantCulture);
            item.Properties["Size.Height"] = ((int)position.Height).ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        #region Views

        /// <summary>
        /// Get the list of Views
        /// use this to setup the SC Views/Layouts/Stream tree
        /// </summary>
        /// <returns></returns>
        internal static List<VideoOS.Platform.Item> GetViews()
        {
            List<Item> items = new List<Item>();

            // Each view group becomes one top-level item. Its subtree is built by SCViewGroupItem
            // and searched by FindView.
            VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemList viewGroups = _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups;
            foreach (VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup vg in viewGroups)
            {
                items.Add(new SCViewGroupItem(vg, Kind.View));
            }
            return items;
        }

        /// <summary>
        /// Find the View matching the given id
        /// </summary>
        /// <returns>The found Item - or null</returns>
        internal static Item FindView(FQID fqid)
        {
            foreach (Item item in GetViews())
            {
                Item viewItem = FindView(item, fqid);
                if (viewItem != null)
                {
                    return viewItem;
                }
            }

            // Lookup order is normal view groups first, then Smart Wall groups, then live Smart
            // Wall monitors. The first match wins, so a duplicated id resolves to the earliest
            // source.
            Item smartWallOrPreset = FindSmartWallOrPreset(fqid);
            if (smartWallOrPreset != null)
            {
                return smartWallOrPreset;
            }
            return FindViewOnRealSmartWallMonitors(fqid);
        }

        /// <summary>
        /// Find the View matching the given fqid
        /// </summary>
        /// <returns>The found Item - or null</returns>
        internal static Item FindView(Item item, FQID fqid)
        {
            // Matching compares ObjectId only; Kind and ServerId are ignored. The search is
            // depth-first with the parent checked before its children.
            if (item.FQID.ObjectId == fqid.ObjectId)
            {
                return item;
            }
            foreach (Item child in item.GetChildren())
            {
                Item viewItem = FindView(child, fqid);
                if (viewItem != null)
                {
                    return viewItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the list of Smart Wall Groups
        /// use this to setup the SC Views/Smart Walls tree
        /// </summary>
        /// <returns></returns>
        internal static List<VideoOS.Platform.Item> GetSmartWallGroups()
        {
            List<Item> items = new List<Item>();

            VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup videoWallViewGroup = _controllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup;
            // There is at most one Smart Wall group. Null yields an empty list.
            if (videoWallViewGroup != null)
            {
                items.Add(new SCViewGroupItem(videoWallViewGroup, Kind.View));
            }
            return items;
        }

        /// <summary>
        /// Find the SmartWall or Preset matching the given fqid
        /// </summary>
        /// <returns>The found Item - or null</returns>
        internal static Item FindSmartWallOrPreset(FQID fqid)
        {
            foreach (Item item in GetSmartWallGroups())
            {
                Item swItem = FindSmartWallOrPreset(item, fqid);
                if (swItem != null)
                {
                    return swItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Find the SmartWall or Preset matching the given fqid
        /// </summary>
        /// <returns>The found Item - or null</returns>
        internal static Item FindSmartWallOrPreset(Item item, FQID fqid)
        {
            // The same depth-first, ObjectId-only match as FindView, run over the Smart Wall tree.
            if (item.FQID.ObjectId == fqid.ObjectId)
            {
                return item;
            }
            foreach (Item child in item.GetChildren())
            {
                Item swItem = FindSmartWallOrPreset(child, fqid);
                if (swItem != null)
                {
                    return swItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Find the Smart Wall Monitor matching the given fqid
        /// </summary>
        /// <returns>The found Item - or null</returns>
        private static Item FindViewOnRealSmartWallMonitors(FQID fqid)
        {
            // A null list means there are no Smart Wall items, and the search ends with null.
            List<Item> swm = VideoOS.Platform.ClientControl.Instance.GetSmartWallItems();
            if (swm != null)
            {
                foreach (Item item in swm)
                {
                    Item view = FindView(item, fqid);
                    if (view != null)
                    {
                        return view;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Setup

        /// <summary>
        /// Get the list of Setups
        /// use this to setup the SC Views/Layouts tree
        /// </summary>
        /// <returns></returns>
        internal static List<ViewLayoutBase> GetAllLayouts()
        {
            List<ViewLayoutBase> items = new List<ViewLayoutBase>();

            // Only layouts from plug-in definitions are listed. Definitions with a null
            // ViewLayouts list are skipped.
            IEnumerable<PluginDefinition> pluginDefinitions = VideoOS.Platform.Util.PluginManager.GetPluginDefinitions().Cast<PluginDefinition>();
            foreach (PluginDefinition pluginDefinition in pluginDefinitions)
            {
                List<VideoOS.Platform.Client.ViewLayout> viewLayouts = pluginDefinition.ViewLayouts;
                if (viewLayouts != null)
                {
                    foreach (VideoOS.Platform.Client.ViewLayout layout in viewLayouts)
                    {
                        // Every plug-in layout is offered as allowed for new views, with its icon
                        // taken from the plug-in.
                        items.Add(new PlatformLayout(layout.DisplayName, layout.Id, layout.Rectangles) { SetIcon = SCViewAndLayoutItem.ToIconBitmapSource(layout.Icon), IsAllowedForNewViews = true });
                    }
                }
            }

            return items;
        }

        #endregion
    }
}
