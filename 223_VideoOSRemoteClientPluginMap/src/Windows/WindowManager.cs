/*
 * Singleton that places the map's floating windows and remembers where each one was left.
 * ShowWindow puts a hidden window at its cached point, or on first show at a default worked out
 * from the host view area and title bar and moved onto the screen, then caches that point and
 * tracks later moves through LocationChanged. Map user controls register and unregister so that
 * their host window's Activated event raises all cached floating windows again. Shutdown clears
 * the cache and the singleton only once no controls are registered.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Handles the positioning of the map floating windows (Marked Map, Properties (Map Settings), MapOverview, ToolBox, and Color Selection boxes)
    /// 
    /// Ensures that show switching between map, timeline, and alarm control buttons does not move floating window positions.
    /// Determines default positioning of floating windows
    /// 
    /// </summary>
    internal class WindowManager
    {
        /// <summary>
        /// Created on first access to Instance; Shutdown sets it back to null so the next access
        /// starts with an empty cache.
        /// </summary>
        private static WindowManager _instance = null;
        private static readonly object _padlock = new object();

        /// <summary>
        /// Keyed by window instance; an entry is added on a window's first ShowWindow and updated
        /// by window_LocationChanged, so a moved window reopens where it was left.
        /// </summary>
        private readonly Dictionary<MapFloatingWindowBase, Point> _cachedWindowPositions = new Dictionary<MapFloatingWindowBase, Point>();
        /// <summary>
        /// Shutdown releases state only when this list is empty.
        /// </summary>
        private List<MapUserControl> _mapUserControls = new List<MapUserControl>();
        private IControllerManager _controllerManager;
        private Border _titlebar;
        /// <summary>
        /// Gap in device-independent pixels between the floating windows and the view area edges.
        /// </summary>
        private const int _offset = 10;

        /// <summary>
        /// Middle of the top edge of view area.
        /// </summary>
        private Point ViewAreaLocation
        {
            get
            {
                // Adds 5 to each coordinate of the controller's view area location, e.g. (100, 50)
                // becomes (105, 55); without a controller manager the result is (0, 0).
                if (_controllerManager != null)
                {
                    var location = _controllerManager.ApplicationController.ViewAreaLocation;
                    location.X += 5d;
                    location.Y += 5d;
                    return new Point(location.X, location.Y);
                }
                return new Point(0, 0);
            }
        }

        /// <summary>
        /// Size of the view area.
        /// </summary>
        private Size ViewAreaSize
        {
            get
            {
                if (_controllerManager != null)
                {
                    var size = _controllerManager.ApplicationController.ViewAreaSize;
                    return new Size(size.Width, size.Height);
                }
                // A zero size without a controller manager makes every size-based default fall
                // back onto ViewAreaLocation.
                return new Size(0, 0);
            }
        }

        /// <summary>
        /// Window Manager instance
        /// </summary>
        internal static WindowManager Instance
        {
            get
            {
                lock (_padlock)
                {
                    if (_instance == null)
                    {
                        _instance = new WindowManager();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Private constructor
        /// </summary>
        private WindowManager()
        {
        }

        /// <summary>
        /// Assigns the controller manager and title bar getting the default window location
        /// </summary>
        /// <param name="titlebar"> Image and text directly under menu options with - i and X</param>
        internal void AssignControllerManagerAndTitleBar(Border titlebar)
        {
            // Takes the application's global controller manager; the title bar is only stored
            // here, and GetDefaultLocation reads its ActualHeight later.
            _controllerManager = VideoOS.RemoteClient.Application.Application.ControllerManager;
            _titlebar = titlebar;
        }

        /// <summary>
        /// Register the MapUserControl with the window manager
        /// </summary>
        /// <param name="mapUserControl"></param>
        internal void RegisterMapUserControl(MapUserControl mapUserControl)
        {
            // Registering the same control twice adds it twice to the list and subscribes the
            // Activated handler twice.
            if (_mapUserControls != null)
            {
                _mapUserControls.Add(mapUserControl);
            }

            // A non-empty window id is resolved through MultiWindowController.GetWindow;
            // Guid.Empty falls back to the application's main window.
            if (mapUserControl?.ControllerManager?.MultiWindowController != null)
            {
                var windowGuid = mapUserControl.Workroom.WindowManager.WindowId;
                if (windowGuid != Guid.Empty)
                {
                    var window = mapUserControl.ControllerManager.MultiWindowController.GetWindow(windowGuid);
                    if (window != null)
                    {
                        window.Activated += detachedWindow_Activated;
                    }
                }
                else
                {
                    System.Windows.Application.Current.MainWindow.Activated += detachedWindow_Activated;
                }
            }
        }

        /// <summary>
        /// Unregister the MapUserControl with the window manager
        /// </summary>
        /// <param name="mapUserControl"></param>
        internal void UnRegisterMapUserControl(MapUserControl mapUserControl)
        {
            if (_mapUserControls != null)
            {
                // List.Remove takes out only the first match and ignores a control that was never
                // registered.
                _mapUserControls.Remove(mapUserControl);
            }

            if (mapUserControl?.ControllerManager?.MultiWindowController != null)
            {
                var windowGuid = mapUserControl.Workroom.WindowManager.WindowId;
                if (windowGuid != Guid.Empty)
                {
                    // This lookup goes through _controllerManager, so
                    // AssignControllerManagerAndTitleBar has to have run first.
                    var window = _controllerManager.MultiWindowController.GetWindow(windowGuid);
                    if (window != null)
                    {
                        window.Activated -= detachedWindow_Activated;
                    }
                }
                else
                {
                    System.Windows.Application.Current.MainWindow.Activated -= detachedWindow_Activated;
                }
            }
        }

        /// <summary>
        /// Shows the specified window based on the position to the window the user has set, if any 
        /// Uses the default location if the user has not toggled it.
        /// </summary>
        /// <param name="window"></param>
        internal void ShowWindow(MapFloatingWindowBase window)
        {
            // A window that is already visible is left alone, so calling ShowWindow again does not
            // move it.
            if (window != null && !window.IsVisible)
            {
                Point currentLocation;
                // On first show only: compute a default, subscribe to LocationChanged once, move
                // the point onto the screen, and cache it; later shows reuse the cached point,
                // which follows user moves.
                if (!_cachedWindowPositions.TryGetValue(window, out currentLocation))
                {
                    currentLocation = GetDefaultLocation(window);
                    window.LocationChanged += window_LocationChanged;

                    // If the location is off the screen, reset it.
                    currentLocation = WindowExtensions.DetermineScaledWindowLocationAndSize(currentLocation, 
                        new Size(window.Width, window.Height)).Location;
                    // The point is cached after it has been moved onto the screen, so the stored
                    // value is the one actually used.
                    _cachedWindowPositions.Add(window, currentLocation);
                }

                window.Left = currentLocation.X;
                window.Top = currentLocation.Y;
#pragma warning disable CS0252 // Possible unintended reference comparison; left hand side needs cast
                // Compares references: only the ElementSelection singleton gets its scroll bars
                // reset before it is shown.
                if (window == ElementSelection.Instance)
                {
                    ElementSelection.Instance.ResetScrollBars();
                }
#pragma warning restore CS0252 // Possible unintended reference comparison; left hand side needs cast
                window.Show();
            }
        }

        internal void Shutdown()
        {
            // Does nothing while any map control is still registered, so cached positions survive
            // until the last control unregisters.
            if (_mapUserControls != null && _mapUserControls.Count == 0)
            {
                if (_cachedWindowPositions != null)
                {
                    foreach (var window in _cachedWindowPositions.Keys)
                    {
                        window.LocationChanged -= window_LocationChanged;
                    }
                    _cachedWindowPositions.Clear();

                }
                _controllerManager = null;
                _titlebar = null;
                // The next Instance access builds a fresh manager with no cached windows.
                _instance = null;
            }
        }

        /// <summary>
        /// Picks a default by window type, checked in order, and any other type gets (0, 0).
        /// Example for ColorSelection with view location (0, 0) and size 1000×800: ViewAreaLocation
        /// gives (5, 5), adding the size gives (1005, 805), subtracting (475, 504) gives (530,
        /// 301), and subtracting the offset gives (520, 291).
        /// </summary>
        private Point GetDefaultLocation(MapFloatingWindowBase window)
        {
            // Top-left of the view area, pushed below the title bar when one is assigned; view (0,
            // 0) with a 30-high title bar gives (15, 45).
            if (window is MapToolBox)
            {
                var location = ViewAreaLocation;
                location.X += _offset;

                if (_titlebar != null)
                {
                    location.Y += _offset + _titlebar.ActualHeight;
                }
                return location;
            }
            // Near the bottom-left corner; view (0, 0) with height 800 gives (15, 805 − 70 − 10) =
            // (15, 725).
            if (window is FontSelection)
            {
                var location = ViewAreaLocation;
                var size = ViewAreaSize;
                location.Y += size.Height;
                location.Y -= 70;

                location.X += _offset;
                location.Y -= _offset;
                return location;
            }
            if (window is ColorSelection)
            {
                var location = ViewAreaLocation;
                var size = ViewAreaSize;

                location.X += size.Width;
                location.Y += size.Height;

                location.X  -= 475;
                location.Y  -= 504;

                location.X -= _offset;
                location.Y -= _offset;
                return location;
            }
            // Placed to the right of the first cached MapToolBox using its ActualWidth; if no
            // toolbox has been shown yet, location and width stay zero and the result is (10, 0).
            if (window is ElementSelection)
            {
                // Try to place it next to the toolbox window if it exists
                var location = new Point();
                double width = 0;
                foreach (var key in _cachedWindowPositions.Keys)
                {
                    if (key is MapToolBox)
                    {
                        location = _cachedWindowPositions[key];
                        width = key.ActualWidth;
                        break;
                    }
                }
                location.X += width;
                location.X += _offset;
                return location;
            }
            // Near the top-right corner; view (0, 0), width 1000 and a 30-high title bar give X =
            // 5 + 1000 − 160 − 10 = 835 and Y = 5 + 10 + 30 = 45.
            if (window is MapOverview)
            {
                var location = ViewAreaLocation;
                var size = ViewAreaSize;
                location.X += size.Width;
                location.X -= 160;
                location.X -= _offset;

                if (_titlebar != null)
                {
                    location.Y += _offset + _titlebar.ActualHeight;
                }
                return location;
            }
            // Halfway down the left edge; view (0, 0) with height 800 gives X = 15 and Y = 5 + 400
            // − 100 + 10 = 315.
            if (window is StatusVisualizationTool)
            {
                var location = ViewAreaLocation;
                var size = ViewAreaSize;
                location.X += _offset;
                location.Y += size.Height / 2d;
                location.Y -= 100;
                location.Y += _offset;
                return location;
            }
            return new Point();
        }

        private void window_LocationChanged(object sender, EventArgs e)
        {
            var window = sender as MapFloatingWindowBase;
            // Only windows already in the cache are updated; ShowWindow attaches this handler just
            // before it adds the entry.
            if (window != null && _cachedWindowPositions.ContainsKey(window))
            {
                _cachedWindowPositions[window] = new Point(window.Left, window.Top);
            }
        }

        /// <summary>
        /// Switching Topmost on and off brings each cached floating window in front of the window
        /// that was just activated, without leaving it topmost.
        /// </summary>
        private void detachedWindow_Activated(object sender, EventArgs e)
        {
            foreach (var window in _cachedWindowPositions.Keys)
            {
                window.Topmost = true;
                window.Topmost = false;
            }
        }

    }
}
