/*
 * Shows a small floating preview of one view item next to the mouse cursor. CreateWindow places
 * the item in a one-cell View inside a hidden temporary ViewGroup that it adds to the
 * configuration. It then asks the multi-window controller to open that view as a floating window
 * and subscribes to the window's events. DestroyWindow and the window's own close event detach
 * those handlers and dispose the window. ViewItem must be set before CreateWindow runs, otherwise
 * no window is created.
 */
using System;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Data;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.Utilities.Mouse;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.RemoteClient.Plugin.VideoWall.Resources.Strings;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements
{
    internal class PreviewFloatingWindowController : FloatingWindowController
    {
        ViewItemBase _viewItem;
        DetachedViewWindow _detachedViewWindow;

        bool _disposed;

        /// <summary>
        /// False while no preview window exists.
        /// </summary>
        public override bool HasMouseBeenInsideWindow => _detachedViewWindow?.HasMouseBeenInsideWindow ?? false;
        internal PreviewFloatingWindowController([NotNull] IWindowManager owner) : base(owner)
        {
            ViewItem = null;
        }

        /// <summary>
        /// This method is used to get full screen bounds
        /// </summary>
        private static Rect GetAllWindowsBounds()
        {
            // Starts from the primary screen's bounds and grows the rectangle to the bounding box
            // of all screens. Example: primary 0,0 1920x1080 plus a screen at -1280,0 1280x1024
            // gives -1280,0 3200x1080.
            var screens = System.Windows.Forms.Screen.AllScreens;
            var primaryBounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            Rect pos = new Rect((double) primaryBounds.X, (double) primaryBounds.Y, (double) primaryBounds.Width, (double) primaryBounds.Height);

            for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; i++)
            {
                System.Drawing.Rectangle bounds = screens[i].Bounds;
                if (bounds.Left < pos.Left)
                {
                    // Width grows before X moves left, so the existing right edge stays in place.
                    pos.Width += pos.Left - bounds.Left;
                    pos.X = bounds.Left;
                }
                if (bounds.Top < pos.Top)
                {
                    pos.Height += pos.Top - bounds.Top;
                    pos.Y = bounds.Top;
                }
                if (bounds.Right > pos.Right)
                {
                    // Width is recomputed from the current Left so the rectangle reaches this
                    // screen's right edge.
                    pos.Width = bounds.Right - pos.Left;
                }
                if (bounds.Bottom > pos.Bottom)
                {
                    pos.Height = bounds.Bottom - pos.Top;
                }
            }
            return pos;
        }

        /// <summary>
        /// Raised when the window closes itself. All three handlers are detached, the base is
        /// notified through PreviewWindowClosed, and then this controller disposes itself.
        /// </summary>
        private void DetachedViewWindow_CloseEvent(object sender, EventArgs e)
        {
            // We created it but we should unsubscribe nontheless
            _detachedViewWindow.OnOpenWindowChanged -= PreviewWindowOnOpenWindowChanged;
            _detachedViewWindow.OnPersistWindowChanged -= PreviewWindowOnPersistWindowChanged;

            // Unsubscribe to this event and actually close the window - We want to dispose everything
            _detachedViewWindow.CloseEvent -= DetachedViewWindow_CloseEvent;
            PreviewWindowClosed(sender, e);
            Dispose();
        }

        protected override void WindowStateChanged(PersistMode persistMode)
        {

        }

        protected override int StartupDelayNotPersisted
        {
            get
            {
                //Setting to 0 makes the window more responsive or it seems that way
                return 0; 
            }
        }

        protected override void CreateWindow()
        {
            // Any existing preview is torn down first, so each controller has at most one preview
            // window.
            DestroyWindow();

            if (ViewItem != null)
            {
                Point windowLocation = new Point();
                // The preview is fixed at 250x250, kept 10 units from the cursor horizontally.
                Size windowSize = new Size(250, 250);
                var mousePos = MouseUtilities.GetMouseScreenPosition();
                var fullBounds = GetAllWindowsBounds();
                int buffer = 10;

                // First lets check if the window should show up to the right or the left of the mouse.
                if (mousePos.X + windowSize.Width + buffer > fullBounds.Right)
                {
                    // The window flips to the left of the cursor when it would pass the right edge
                    // of all screens. Example: mouse X 1800, right edge 1920: 1800+250+10 = 2060 >
                    // 1920, so X = 1800-250-10 = 1540.
                    windowLocation.X = mousePos.X - windowSize.Width - buffer;
                }
                else
                {
                    windowLocation.X = mousePos.X + buffer;
                }

                // Now, lets determine the top left corner of the window
                if (mousePos.Y + windowSize.Height > fullBounds.Bottom)
                {
                    // Vertically there is no buffer: the window sits above the cursor only when it
                    // would pass the bottom edge, otherwise its top aligns with the cursor.
                    windowLocation.Y = mousePos.Y - windowSize.Height;
                }
                else
                {
                    windowLocation.Y = mousePos.Y;
                }

                // The computed location and size go through DetermineScaledWindowLocationAndSize
                // before being used to open the window.
                Rect pos = WindowExtensions.DetermineScaledWindowLocationAndSize(windowLocation, windowSize);

                // The window opens in single-view form only when the current persist mode is
                // Persisted.
                bool singleView = CurrentPersistMode == PersistMode.Persisted;

                // A 1x1 layout has one slot, so index 0 holds the previewed item. The view is
                // flagged as a smart wall preview.
                View view = new View(VideoWallResources.VideoMonitorCellPreview, new ViewLayout1x1());
                view.ViewType = View.ViewTypes.Normal;
                view.IsSmartWallPreview = true;

                if (_viewItem != null)
                {
                    view.ViewItems[0] = _viewItem;
                }

                Group pseudoGroup = new Group(VideoWallResources.VideoMonitorCellPreview);
                pseudoGroup.Views.Add(view);

                ViewGroup tempGroup = new ViewGroup(Guid.NewGuid(),VideoWallResources.VideoMonitorCellPreview, ViewGroup.ViewGroupTypes.Normal, true,0);
                tempGroup.Visible = false;
                tempGroup.Groups.Add(pseudoGroup);
                
                // The temporary group is created hidden and added to the configuration's view
                // groups before the window is opened on the view.
                ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(tempGroup);

                // The controller returns only a window id, so the window object is fetched by that
                // id in order to subscribe to its events.
                Guid windowId = ControllerManager.MultiWindowController.OpenFloatingWindow(view, WorkSpaceController.WsViewId, WorkSpaceMode.Unspecificed, pos, singleView);
                _detachedViewWindow = ControllerManager.MultiWindowController.GetWindow(windowId);

                _detachedViewWindow.OnOpenWindowChanged += PreviewWindowOnOpenWindowChanged;
                _detachedViewWindow.OnPersistWindowChanged += PreviewWindowOnPersistWindowChanged;
                _detachedViewWindow.CloseEvent += DetachedViewWindow_CloseEvent;
            }
        }

        protected override void DestroyWindow()
        {
            if (_detachedViewWindow != null)
            {
                // The window is closed while the handlers are still attached. They are then
                // detached, the window is disposed and the field is cleared, so a repeated call
                // does nothing.
                _detachedViewWindow.Close();
                _detachedViewWindow.OnOpenWindowChanged -= PreviewWindowOnOpenWindowChanged;
                _detachedViewWindow.OnPersistWindowChanged -= PreviewWindowOnPersistWindowChanged;
                _detachedViewWindow.CloseEvent -= DetachedViewWindow_CloseEvent;
                _detachedViewWindow.Dispose();
                _detachedViewWindow = null;
            }
        }

        internal ViewItemBase ViewItem
        {
            get
            {
                return _viewItem;
            }
            set
            {
                _viewItem = value;
            }
        }

        internal void Close()
        {
            // Only closes the window; detaching and disposal are left to the close event handler
            // or DestroyWindow.
            if(_detachedViewWindow != null)
            {
                _detachedViewWindow.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The window is disposed only when called with disposing true, and _disposed is
                // set only in that case. The base Dispose runs every time.
                if (disposing)
                {
                    if (_detachedViewWindow != null)
                    {
                        _detachedViewWindow.Dispose();
                    }
                    _disposed = true;
                }
            }
            base.Dispose(disposing);
        }
    }
}
