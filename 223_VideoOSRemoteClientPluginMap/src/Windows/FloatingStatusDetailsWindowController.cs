/*
 * Manages one floating status-details window for a single map object on behalf of a window
 * manager. It stores the object's ID, type and name, builds a FloatingStatusDetails window next to
 * the mouse pointer in CreateWindow, and tears it down in DestroyWindow, which detaches the same
 * three handlers that CreateWindow attaches. The window reports back through two events. An
 * open/close request is routed to OpenPreview or ClosePreview. A persist-mode change updates
 * CurrentPersistMode, pushes it back to the window, and closes the controller when the mode
 * becomes NotPersisted. UpdateObjectInfo retargets both the stored values and any live window.
 */
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.Utilities.Mouse;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using System;
using System.Windows;
using Screen = VideoOS.RemoteClient.Plugin.Map.Util.Screen;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    internal class FloatingStatusDetailsWindowController : FloatingWindowController
    {
        FloatingStatusDetails _statusDetailsWindow = null;
        private string _ID;
        private Guid _type;
        private string _name;
        private MapUserControl _mapUserControl;
        internal FloatingStatusDetailsWindowController([NotNull] IWindowManager owner, string ID, Guid type, string name, MapUserControl mapUserControl) : base(owner)
        {
            _ID = ID;
            _type = type;
            _name = name;
            _mapUserControl = mapUserControl;
        }

        public override bool PreviewShown
        {
            // Reports the preview as shown only when the base state says so and the WPF window is
            // actually visible; the base check runs first, so the window is read only after it
            // passes.
            get { return base.PreviewShown && _statusDetailsWindow.IsVisible; }
        }

        protected override void DestroyWindow()
        {
            if (_statusDetailsWindow != null)
            {
                _statusDetailsWindow.OnOpenWindowChanged -= _statusDetailsWindow_OnOpenWindowChanged;
                _statusDetailsWindow.OnPersistWindowChanged -= _statusDetailsWindow_OnPersistWindowChanged;

                // Closed is detached before CloseWindow, so PreviewWindowClosed does not run for a
                // close that the controller starts itself.
                _statusDetailsWindow.Closed -= PreviewWindowClosed;

                _statusDetailsWindow.CloseWindow();
                // Cleared so that a second DestroyWindow call, and the null check in CreateWindow,
                // both see that no window exists.
                _statusDetailsWindow = null;
            }
        }

        protected override void CreateWindow()
        {
            if (_statusDetailsWindow != null)
            {
                // Any leftover window is closed and dropped before a new one is built, so the
                // controller holds at most one window.
                _statusDetailsWindow.Close();
                _statusDetailsWindow = null;
            }

            _statusDetailsWindow = new FloatingStatusDetails(_ID, _type, _name, _mapUserControl, this, ControllerManager);
            // Owned by the WPF window that hosts the map control, so it stays above that window.
            _statusDetailsWindow.Owner = Window.GetWindow(_mapUserControl);

            // Set location and call logic to adjust the values if needed.
            // Start by calling this with the new values, which might or might not fit the current screen.
            Point pMouse = MouseUtilities.GetMouseScreenPosition();
            // Bounding rectangle of all screens together; it is used only for the right-edge and
            // bottom-edge tests below.
            System.Drawing.Rectangle desktop = Screen.GetAllWindowsBounds();
            int offset = 10;
            // Flips the window to the left of the pointer when it would run past the right edge.
            // Example: pointer X 1800, width 300, offset 10, desktop right 1920 gives 2110 > 1920,
            // so Left = 1800 - 300 - 10 = 1490; otherwise Left would be 1810.
            if (pMouse.X + _statusDetailsWindow.Width + offset > desktop.Right)
            {
                _statusDetailsWindow.Left = pMouse.X - _statusDetailsWindow.Width - offset;
            }
            else
            {
                _statusDetailsWindow.Left = pMouse.X + offset;
            }
            // The vertical check uses no offset. Example: pointer Y 1000, height 200, desktop
            // bottom 1080 gives 1200 > 1080, so Top = 800 and the window sits above the pointer.
            if ((pMouse.Y + _statusDetailsWindow.Height) > desktop.Bottom)
            {
                _statusDetailsWindow.Top = pMouse.Y - _statusDetailsWindow.Height;
            }
            else
            {
                _statusDetailsWindow.Top = pMouse.Y;
            }

            // Call the WindowExtensions method to determine the correct location/size of the window
            // when the window is partly outside the closest screen boundaries.
            Rect returnDimen = WindowExtensions.DetermineScaledWindowLocationAndSize(new Point(_statusDetailsWindow.Left, _statusDetailsWindow.Top),
                                                            new Size(_statusDetailsWindow.Width, _statusDetailsWindow.Height));
            // Only the position is taken from the adjusted rectangle; the size it returns is not
            // applied.
            _statusDetailsWindow.Left = returnDimen.Left;
            _statusDetailsWindow.Top = returnDimen.Top;

            _statusDetailsWindow.OnOpenWindowChanged += _statusDetailsWindow_OnOpenWindowChanged;
            _statusDetailsWindow.OnPersistWindowChanged += _statusDetailsWindow_OnPersistWindowChanged;

            _statusDetailsWindow.Closed += PreviewWindowClosed;
            // The controller's current persist mode is applied before Show, so the window opens in
            // that mode.
            _statusDetailsWindow.SetWindowState(CurrentPersistMode);

            _statusDetailsWindow.Show();

        }
        protected override void WindowStateChanged(PersistMode persistMode)
        {
            if (_statusDetailsWindow != null)
            {
                _statusDetailsWindow.SetWindowState(persistMode);
            }
        }

        protected void _statusDetailsWindow_OnOpenWindowChanged(object sender, FloatingStatusDetails.OpenWindowChangedEventArgs e)
        {
            // Translates the window's open flag into the base controller's OpenPreview, or
            // ClosePreview(false).
            if (e.OpenWindow)
                OpenPreview();
            else
                ClosePreview(false);
        }

        protected void _statusDetailsWindow_OnPersistWindowChanged(object sender, FloatingStatusDetails.PersistWindowChangedEventArgs e)
        {
            if (Preview != PreviewState.Closed)
            { // Ignored once the window is closed, as the client's preview windows do.
                CurrentPersistMode = e.PersistWindow;
                WindowStateChanged(CurrentPersistMode);
                // Once the mode has been pushed to the window, NotPersisted makes the controller
                // close itself with DoClose(true).
                if (CurrentPersistMode == PersistMode.NotPersisted)
                {
                    DoClose(true);
                }
            }
        }
        internal void UpdateObjectInfo(string ID, Guid type, string name)
        {
            // The new values are stored for the next CreateWindow and forwarded to the live window
            // if there is one.
            _ID = ID;
            _type = type;
            _name = name;

            if (_statusDetailsWindow != null)
                _statusDetailsWindow.UpdateObjectInfo(ID, type, name);
        }
    }
}
