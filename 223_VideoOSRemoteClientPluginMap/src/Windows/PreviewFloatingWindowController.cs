/*
 * Shows a camera preview in a floating window placed beside the mouse pointer, for the base
 * floating-window controller. CreateWindow first tears down any earlier window, then builds a
 * one-item dynamic view inside a new, hidden view group that it registers with the application
 * configuration. It opens that view as a floating live window through the multi-window controller,
 * subscribes to its open, persist and close events, and shows the camera temporarily in the view's
 * first item. The close handler forwards to the base class and unsubscribes those handlers.
 * Dispose closes the window only in the not-persisted mode, while DestroyWindow closes it in any
 * mode.
 */
using System;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Interfaces;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.UI.Common.WPF.Controls.PlaceHolder;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Common.LoggerUtil;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.Utilities.Mouse;
using static VideoOS.RemoteClient.Application.UI.MultiWindow.DetachedViewWindow;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    internal class PreviewFloatingWindowController : FloatingWindowController
    {
        private readonly Guid _cameraID;
        private DetachedViewWindow _detachedViewWindow;
        private bool _disposed;
        /// <summary>
        /// Reports false while no window exists.
        /// </summary>
        public override bool HasMouseBeenInsideWindow => _detachedViewWindow?.HasMouseBeenInsideWindow ?? false;
        /// <summary>
        /// Counts as shown only if the base agrees and the window exists and is visible.
        /// </summary>
        public override bool PreviewShown => base.PreviewShown && _detachedViewWindow != null && _detachedViewWindow.IsVisible;
        /// <summary>
        /// Id returned when the window is opened; used right away to fetch the window object.
        /// </summary>
        private Guid _detachedWindowId = Guid.Empty;

        public PreviewFloatingWindowController([NotNull] IWindowManager owner, Guid cameraID)
            : base(owner)
        {
            _cameraID = cameraID;
        }

        protected override void DestroyWindow()
        {
            if (_detachedViewWindow != null)
            {
                _detachedViewWindow.Close();
                _detachedViewWindow.Dispose();
                _detachedViewWindow = null;
            }
        }

        protected override void CreateWindow()
        {
            // Closes and disposes any earlier preview first, so this controller holds one window
            // at a time.
            DestroyWindow();

            ViewLayoutBase viewLayout = new DynamicViewLayout(1);
            View view = new(MapResources.ViewCreation_CameraPreview_Title, viewLayout);
            Group group = new(MapResources.ViewCreation_DynamicViewGroup);
            group.Views.Add(view);
            ViewGroup viewGroup = new(Guid.NewGuid(), MapResources.ViewCreation_DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0)
            {
                Visible = false // Should not be shown to end user, they will link to views by diving down into View Groups
            };
            viewGroup.Groups.Add(group);

            // Each call adds another view group with a fresh Guid to the configuration.
            ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(viewGroup);

            Point windowLocation = new ();
            // Fixed preview size before scaling; the placement below uses these unscaled values.
            Size windowSize = new (250, 250);
            Point mousePosition = Util.MouseUtilities.GetMouseScreenPosition();
            // Bounds of all screens together, so the edge tests compare against the combined
            // desktop.
            System.Drawing.Rectangle screenSize = Util.Screen.GetAllWindowsBounds();
            const int padding = 10;

            // Example: mouse X 1800, right edge 1920; 1800 + 250 + 10 = 2060 > 1920, so X = 1800 -
            // 250 - 10 = 1540, ending the window 10 pixels left of the pointer. Otherwise the
            // window starts 10 pixels to the right.
            if (mousePosition.X + windowSize.Width + padding > screenSize.Right)
            {
                //If there isn’t enough space on the right side of the mouse to show the popup, then the popup should
                //show to the left of the mouse.
                windowLocation.X = (int)mousePosition.X - windowSize.Width - padding;
            }
            else
            {
                windowLocation.X = (int)mousePosition.X + padding;
            }

            // No padding vertically. Example: mouse Y 1000, bottom 1080; 1000 + 250 > 1080, so Y =
            // 750 and the window's bottom edge sits at the pointer.
            if (mousePosition.Y + windowSize.Height > screenSize.Bottom)
            {
                windowLocation.Y = (int)mousePosition.Y - windowSize.Height;
            }
            else
            {
                windowLocation.Y = (int)mousePosition.Y;
            }

            // The window is opened with the scaled rectangle, not the raw location and size
            // computed above.
            Rect locationAndSize = WindowExtensions.DetermineScaledWindowLocationAndSize(windowLocation, windowSize);
            // Flips the current mode: Persisted becomes NotPersisted, and any other mode becomes
            // Persisted. The last argument is true only in that second case.
            PersistMode persistedMode = CurrentPersistMode == PersistMode.Persisted ? PersistMode.NotPersisted : PersistMode.Persisted;
            // Opens the view in live mode within the workspace view and keeps the returned id for
            // the lookup below.
            _detachedWindowId = ControllerManager.MultiWindowController.OpenFloatingWindow(view, WorkSpaceController.WsViewId, WorkSpaceMode.Live,
                locationAndSize, persistedMode == PersistMode.Persisted);

            var newWindow = ControllerManager.MultiWindowController.GetWindow(_detachedWindowId);
            // When no window comes back, nothing is subscribed and no camera is shown; the field
            // stays null after DestroyWindow, so PreviewShown and HasMouseBeenInsideWindow report
            // false.
            if (newWindow != null) // should never be null, but if it is we should still fail gracefully
            {
                _detachedViewWindow = newWindow;
                // These three subscriptions are removed again in detachedViewWindow_CloseEvent.
                _detachedViewWindow.OnOpenWindowChanged += PreviewWindowOnOpenWindowChanged;
                _detachedViewWindow.OnPersistWindowChanged += PreviewWindowOnPersistWindowChanged;
                _detachedViewWindow.CloseEvent += detachedViewWindow_CloseEvent;

                // The view was built with a single layout slot, so its first item is where the
                // camera goes; any missing link in the chain silently skips showing it.
                if (view.ViewItems[0] is ViewItemBase viewItem)
                {
                    var theGridToPutCameraOn = viewItem.GetContentHolder(_detachedViewWindow.WindowManager.WorkroomController.SelectedWorkroom);
                    if (theGridToPutCameraOn != null)
                    {
                        ContentGrid grid = theGridToPutCameraOn.ContainingGrid;
                        if (grid != null)
                        {
                            // The return only ends the method early, as nothing follows it.
                            grid.ShowCameraTemporarily(0, _cameraID);
                            return;
                        }
                    }
                }
            }
        }

        private void detachedViewWindow_CloseEvent(object sender, EventArgs e)
        {
            // The base class is told of the close first; the handlers are detached afterwards.
            base.PreviewWindowClosed(sender, e);
            _detachedViewWindow.OnOpenWindowChanged -= PreviewWindowOnOpenWindowChanged;
            _detachedViewWindow.OnPersistWindowChanged -= PreviewWindowOnPersistWindowChanged;
            _detachedViewWindow.CloseEvent -= detachedViewWindow_CloseEvent;
        }

        /// <summary>
        /// Persist-mode changes need no extra handling in this controller.
        /// </summary>
        protected override void WindowStateChanged(PersistMode persistMode)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Set before cleanup so a repeated Dispose call skips this block.
                _disposed = true;

                // A persisted window stays open and the field keeps its reference.
                if (_detachedViewWindow != null && CurrentPersistMode == PersistMode.NotPersisted) // detached only - docked windows open for the entire time Map is active
                {
                    _detachedViewWindow.Close();
                    _detachedViewWindow.Dispose();
                    _detachedViewWindow = null;
                }
            }

            // Runs on every call, whether or not disposing is true and whether or not cleanup
            // already happened.
            base.Dispose(disposing);
        }
    }
}
