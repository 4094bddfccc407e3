/*
 * Shows a window that follows the mouse while a workspace tab is dragged, and works out where a
 * floating window would open when the drag ends. The constructor computes the future window size
 * from the persisted restore size and records the screen rectangle of the dragged element; once
 * the native handle exists it hooks the window procedure. UpdateWindowPosition moves the frame on
 * each drag feedback, and the hook inspects each WM_WINDOWPOSCHANGING to switch the border and
 * cursor between allowed and refused drop. GetDraggedOutWindowLocationAndSize is read at the end
 * for the final rectangle, or Rect.Empty when the frame stayed over the start element.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.Utilities.Mouse;

#pragma warning disable CA2211

namespace VideoOS.RemoteClient.Application.UI.WorkspaceTab
{
    /// <summary>
    /// Interaction logic for DragoutFrame.xaml
    /// </summary>
    public sealed partial class DragoutFrame : Window
    {
        /// <summary>
        /// Size of the frame itself while dragging, separate from the window size it predicts in
        /// _newWindowSize.
        /// </summary>
        private static readonly Size _noDropSize = new Size(400, 300);
        private static readonly int SWP_NOMOVE = 0x0002;
        /// <summary>
        /// Screen rectangle of the element the drag began on; a frame position inside it counts as
        /// no drop.
        /// </summary>
        private Rect _dragWasStartedWithinRect;
        private Size _newWindowSize;
        private Brush _allowDropBorderBrush = Brushes.Black;
        private Brush _noDropBorderBrush = Brushes.Transparent;

        public DragoutFrame(FrameworkElement parentElement, Point currentScreenPosition)
        {
            // Runs before InitializeComponent because it needs only the persisted restore size,
            // not any visual.
            CalculateNewWindowSize();

            _dragWasStartedWithinRect = new Rect(
                parentElement.PointToScreen(new Point(0.0, 0.0)),
                new Size(parentElement.ActualWidth, parentElement.ActualHeight));

            InitializeComponent();

            var cursorPoint = new Point(currentScreenPosition.X, currentScreenPosition.Y);
            var windowLocation = WindowExtensions.DetermineScaledWindowLocationAndSize(
                cursorPoint,
                new Size(_noDropSize.Width, _noDropSize.Height));
            Left = windowLocation.Left;
            Top = windowLocation.Top;
            Width = windowLocation.Width;
            Height = windowLocation.Height;

            // Source-initialized is called before we initial render, but after we get relevant size of monitor
            SourceInitialized += Window_SourceInitialized;
        }

        internal Rect GetDraggedOutWindowLocationAndSize()
        {
            var rect = new Rect(Left, Top, _newWindowSize.Width, _newWindowSize.Height);
            // Example: start rect at (100,50) sized 300x40 and frame top-left at (150,60) lies
            // inside, so Rect.Empty is returned; at (600,400) the rectangle with the computed size
            // is returned.
            if (_dragWasStartedWithinRect.Contains(new Point(Left, Top)) || _dragWasStartedWithinRect == rect)
            {
                rect = Rect.Empty;
            }

            return rect;
        }

        internal void UpdateWindowPosition()
        {
            var mousePos = MouseUtilities.GetMouseScreenPosition();

            // The 8-pixel offset places the frame down and right of the cursor; the current size
            // is passed so only Left and Top change.
            var newWindowLocation = WindowExtensions.DetermineScaledWindowLocationAndSize(
                new Point(mousePos.X + 8, mousePos.Y + 8),
                new Size(ActualWidth, ActualHeight));

            Left = newWindowLocation.Left;
            Top = newWindowLocation.Top;
        }

        private void CalculateNewWindowSize()
        {
            _newWindowSize = Application.MainWindowManager.PersistWindowState.RestoreSize;

            // Remove height of WorkspaceTab row and then ensure that window is between 300 and 1536
            _newWindowSize.Height -= 65;
            // Width ends up in 400..2048 and height, after removing 65, in 300..1536; e.g. restore
            // 1920x1080 gives 1920x1015, and 300x200 gives 400x300 because height 135 is raised to
            // 300.
            _newWindowSize.Width = Math.Max(400, _newWindowSize.Width);
            _newWindowSize.Height = Math.Max(300, _newWindowSize.Height);
            _newWindowSize.Width = Math.Min(2048, _newWindowSize.Width);
            _newWindowSize.Height = Math.Min(1536, _newWindowSize.Height);
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            var source = (HwndSource)PresentationSource.FromVisual(this);
            // The hook is added here rather than in the constructor because the HwndSource only
            // exists once the native window has been created.
            source.AddHook(DragHook);
        }

        internal enum WM
        {
            WINDOWPOSCHANGING = 0x0046,
        }

        /// <summary>
        /// Sequential layout with fields in Win32 WINDOWPOS order lets PtrToStructure and
        /// StructureToPtr copy the native struct field for field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct WINDOWPOS
        {
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x;
            public int y;
            public int cx;
            public int cy;
            public int flags;
        }

        private IntPtr DragHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only WINDOWPOSCHANGING is handled; every other message falls through to the final
            // return with handled left false.
            var convertedMsg = (WM)msg;
            switch (convertedMsg)
            {
                case WM.WINDOWPOSCHANGING:
                    {
                        // Copy struct to managed code
                        var posInfo = (WINDOWPOS)Marshal.PtrToStructure(lParam, typeof(WINDOWPOS));

                        // This seems to be what we get when we have an invalid target and are not interested in the struct
                        if ((posInfo.flags & SWP_NOMOVE) != 0)
                        {
                            BorderBrush = _noDropBorderBrush;
                            return IntPtr.Zero;
                        }

                        // Resolves the WPF window behind the native handle; a null root visual is
                        // treated as no drop.
                        var w = (Window)HwndSource.FromHwnd(hwnd).RootVisual;
                        if (w == null)
                        {
                            BorderBrush = _noDropBorderBrush;
                            Mouse.SetCursor(Cursors.No);
                            return IntPtr.Zero;
                        }

                        // Refuses the drop while the proposed top-left corner from the message is
                        // still inside the element the drag started on.
                        if (_dragWasStartedWithinRect.Contains(posInfo.x, posInfo.y))
                        {
                            BorderBrush = _noDropBorderBrush;
                            Mouse.SetCursor(Cursors.No);
                            return IntPtr.Zero;
                        }

                        BorderBrush = _allowDropBorderBrush;
                        Mouse.SetCursor(Cursors.Arrow);

                        // Write back to struct in unmanaged code
                        Marshal.StructureToPtr(posInfo, lParam, true);
                        // Marking the message handled stops WPF's own processing of it; the return
                        // value is zero on every path.
                        handled = true;
                        break;
                    }
            }

            return IntPtr.Zero;
        }
    }
}
