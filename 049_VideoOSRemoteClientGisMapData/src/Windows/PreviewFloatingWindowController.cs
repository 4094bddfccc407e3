/*
 * Shows a temporary floating preview of a list of cameras next to the mouse cursor. CreateWindow
 * builds a hidden view group holding one dynamic view with a cell per camera and registers it with
 * the view group manager. It then opens the view as a floating live window, picks an owner window
 * and puts each camera into its grid cell. The hidden group lives only as long as the preview:
 * closing the window unsubscribes the handlers, disposes the controller and removes the group, and
 * a failed open removes it at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.Util;

using VideoOS.Platform;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.RemoteClient.Data.Clients;
using VideoOS.Utilities.Mouse;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.GisMapData.resources;

namespace VideoOS.RemoteClient.GisMapData.Windows
{
    class PreviewFloatingWindowController : FloatingWindowController
    {
        /// <summary>
        /// The list order decides which cell shows which camera, and its count sizes the layout.
        /// </summary>
        List<Guid> _cameraIDs;

        /// <summary>
        /// Hidden view group added to the shared configuration for this preview; null while no
        /// preview is open.
        /// </summary>
        private ViewGroup _tempViewGroup = null;
        private DetachedViewWindow _detachedViewWindow;


        private bool _disposed = false;

        /// <summary>
        /// False while no window exists.
        /// </summary>
        public override bool HasMouseBeenInsideWindow => _detachedViewWindow?.HasMouseBeenInsideWindow ?? false;

        internal PreviewFloatingWindowController([NotNull]IWindowManager owner, List<Guid> cameraIDs)
            : base(owner)
        {
            _cameraIDs = cameraIDs;
        }

        protected override void CreateWindow()
        {
            // Keeps a single preview per controller: any earlier window is closed and disposed
            // before a new one is built.
            DestroyWindow();

             // One cell per camera; if the layout comes back without an array, nothing is created.
             ViewLayoutBase viewLayout = new DynamicViewLayout(_cameraIDs.Count);

            if (viewLayout.ViewLayoutArray == null)
                return;

            View view = new View(Strings.CameraPreviewTitle, viewLayout);

            Group group = new Group(Strings.DynamicViewGroup);
            group.Views.Add(view);

            //create a temporary view
            _tempViewGroup = new ViewGroup(Guid.NewGuid(), Strings.DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0);
            // The group is hidden and registered in the shared view group list so its view can be
            // opened; every exit path afterwards has to remove it again.
            _tempViewGroup.Visible = false;
            _tempViewGroup.Groups.Add(group);
            ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(_tempViewGroup);


            Point point = new Point();
            // Fixed 250 × 250 size before scaling.
            System.Windows.Size windowSize = new System.Windows.Size(250, 250);
            Point cursorPoint = MouseUtilities.GetMouseScreenPosition();
            Rect screenSize = GetAllWindowsBounds();

            int margin = 10;
            // The window goes 10 to the right of the cursor unless that overruns the right edge of
            // all screens, in which case it goes 10 to the left. Example: cursor X 1800 with
            // bounds right 1920 gives 1800 + 250 + 10 = 2060 > 1920, so X = 1800 − 260 = 1540.
            // Vertically there is no margin: the top sits at the cursor, or the bottom does if the
            // top would overrun the bottom edge.
            if (cursorPoint.X + windowSize.Width + margin > screenSize.Right)
                point.X = cursorPoint.X - windowSize.Width - margin; //Will it fit to left?
            else
                point.X = cursorPoint.X + margin;

            if (cursorPoint.Y + windowSize.Height > screenSize.Bottom)
                point.Y = cursorPoint.Y - windowSize.Height + 0;
            else
                point.Y = cursorPoint.Y;

            // Scaling of the position and size is left to DetermineScaledWindowLocationAndSize.
            Rect rect = WindowExtensions.DetermineScaledWindowLocationAndSize(point, windowSize);

            // True exactly when the current persist mode is NotPersisted; passed as the last
            // argument of OpenFloatingWindow.
            bool persisted = (CurrentPersistMode == PersistMode.NotPersisted);

            Guid floatingWindowsId;
            try
            {
                floatingWindowsId = ControllerManager.MultiWindowController.OpenFloatingWindow(view,
                                                                    WorkSpaceController.WsViewId,
                                                                    WorkSpaceMode.Live,
                                                                    rect,
                                                                    persisted);
            }
            catch (FloatingWindowNoWorkroomsException)
            {
                // Undoes the registration so no hidden group is left behind. _detachedViewWindow
                // stays null, so later Close and DestroyWindow calls do nothing.
                ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Remove(_tempViewGroup);
                _tempViewGroup = null;
                return;
            }

            _detachedViewWindow = ControllerManager.MultiWindowController.GetWindow(floatingWindowsId);
            // These handlers are removed again in detachedViewWindow_CloseEvent.
            _detachedViewWindow.OnOpenWindowChanged += PreviewWindowOnOpenWindowChanged;
            _detachedViewWindow.OnPersistWindowChanged += PreviewWindowOnPersistWindowChanged;
            _detachedViewWindow.CloseEvent += detachedViewWindow_CloseEvent;

            // The owner is the application's main window for the main window manager, otherwise
            // the window with this manager's id. If that is null and the manager is embedded with
            // a parent, the parent's window is found the same way. The owner can still end up
            // null.
            Window owner = WindowManager is IMainWindowManager ? System.Windows.Application.Current.MainWindow : ControllerManager.MultiWindowController.GetWindow(WindowManager.WindowId);
            if (owner == null)
            { 
                if (WindowManager is IEmbeddedWindowManager eWM && eWM.Parent != null)
                {
                    owner = eWM.Parent is IMainWindowManager ? System.Windows.Application.Current.MainWindow : ControllerManager.MultiWindowController.GetWindow(eWM.Parent.WindowId);
                }
            }
            _detachedViewWindow.Owner = owner;

            // Cameras beyond the layout size are not shown. A cell with no ViewItemBase, no
            // content holder for the window's selected workroom or no grid is skipped, and its
            // camera is not shown.
            for (int i = 0; i < _cameraIDs.Count; i++)
            { 
                if (i >= viewLayout.Size)
                    break;

                ViewItemBase viewItemBase = view.ViewItems[i] as ViewItemBase;
                if (viewItemBase == null)
                    continue;

                ContentHolderBase contentholder = viewItemBase.GetContentHolder(_detachedViewWindow.WindowManager.WorkroomController.SelectedWorkroom);

                if (contentholder == null)
                    continue;

                ContentGrid gridControl = contentholder.ContainingGrid;

                if (gridControl == null)
                    continue;

                // Camera i goes into cell i.
                gridControl.ShowCameraTemporarily(i, _cameraIDs[i]);
            }
        }

        protected override void DestroyWindow()
        {
            // Close comes before Dispose. Clearing the field makes repeated calls do nothing.
            if (_detachedViewWindow != null)
            {
                _detachedViewWindow.Close();
                _detachedViewWindow.Dispose();
                _detachedViewWindow = null;
            }
        }

        /// <summary>
        /// Runs when the preview window closes. Handlers are detached first, then the base is told
        /// the window closed, the controller is disposed and the temporary view group is removed.
        /// It reads _detachedViewWindow, so the field must still hold the window when this fires.
        /// </summary>
        void detachedViewWindow_CloseEvent(object sender, EventArgs e)
        {
            _detachedViewWindow.OnOpenWindowChanged -= PreviewWindowOnOpenWindowChanged;
            _detachedViewWindow.OnPersistWindowChanged -= PreviewWindowOnPersistWindowChanged;
            _detachedViewWindow.CloseEvent -= detachedViewWindow_CloseEvent;

            PreviewWindowClosed(sender, e);

            Dispose();

            ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Remove(_tempViewGroup);
            _tempViewGroup = null;
        }

        protected override void WindowStateChanged(PersistMode persistMode)
        {
        }

        protected override int StartupDelayNotPersisted => 0;


        /// <summary>
        /// Closes without disposing, unlike DestroyWindow; does nothing when no window is open.
        /// </summary>
        internal void Close()
        {
            if(_detachedViewWindow != null)
                _detachedViewWindow.Close();
        }

        /// <summary>
        /// Returns the bounding box of all screens, starting from the primary one. Example: a
        /// primary screen (0, 0, 1920, 1080) and a second screen (−1280, 0, 1280, 1024) give
        /// (−1280, 0, 3200, 1080). Gaps between screens fall inside the box.
        /// </summary>
        private static Rect GetAllWindowsBounds()
        {
            System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;

            System.Drawing.Rectangle primaryScreenBounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;

            Rect allWindowsBounds = new Rect(primaryScreenBounds.X, primaryScreenBounds.Y, primaryScreenBounds.Width, primaryScreenBounds.Height);

            for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; ++i)
            {
                var screenBounds = screens[i].Bounds;
                if (screenBounds.X < allWindowsBounds.X)
                {
                    // When the box grows to the left, the width grows by the same shift so the
                    // right edge stays where it was.
                    allWindowsBounds.Width += allWindowsBounds.X - screenBounds.X;
                    allWindowsBounds.X = screenBounds.X;
                }

                if (screenBounds.Y < allWindowsBounds.Y)
                {
                    allWindowsBounds.Height += allWindowsBounds.Y - screenBounds.Y;
                    allWindowsBounds.Y = screenBounds.Y;
                }

                if (screenBounds.X + screenBounds.Width > allWindowsBounds.X + allWindowsBounds.Width)
                    allWindowsBounds.Width = screenBounds.X + screenBounds.Width - allWindowsBounds.X;

                if (screenBounds.Y + screenBounds.Height > allWindowsBounds.Y + allWindowsBounds.Height)
                    allWindowsBounds.Height = screenBounds.Y + screenBounds.Height - allWindowsBounds.Y;

            }//end for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; ++i)

            return allWindowsBounds;
        }

        protected override void Dispose(bool disposing)
        {
            // The flag stops a second Dispose from disposing the window again; the base is called
            // every time.
            if (!_disposed && disposing)
            {
                _disposed = true;
                _detachedViewWindow?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
