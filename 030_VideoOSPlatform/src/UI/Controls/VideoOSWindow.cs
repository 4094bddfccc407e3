using System.Windows;
using System.Windows.Automation.Peers;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A window of the VideoOS look; automation names an unnamed one by its type.
    /// </summary>
    public class VideoOSWindow : Window
    {
        /// <summary>
        /// How the window fills the screen while it is maximized.
        /// </summary>
        public enum MaximizeModes
        {
            NoMaximize,
            WorkAreaNoTaskBar,
            TotalVirtualScreen,
            FullScreen,
            FullScreenOnScreen
        }

        public static readonly DependencyProperty MaximizeModeProperty = DependencyProperty.Register(
            nameof(MaximizeMode), typeof(MaximizeModes), typeof(VideoOSWindow),
            new PropertyMetadata(MaximizeModes.NoMaximize, (d, e) => ((VideoOSWindow)d).ApplyMaximizeMode((MaximizeModes)e.OldValue, (MaximizeModes)e.NewValue)));

        private Rect? _boundsBeforeMaximize;
        private WindowStyle _windowStyleBeforeFullScreen;
        private ResizeMode _resizeModeBeforeFullScreen;

        /// <summary>
        /// Maximizes the window on its screen (the full screen modes without border, above the task bar; the other
        /// modes as a maximized window, TotalVirtualScreen too); NoMaximize restores it to the bounds it had before.
        /// </summary>
        public MaximizeModes MaximizeMode
        {
            get => (MaximizeModes)GetValue(MaximizeModeProperty);
            set => SetValue(MaximizeModeProperty, value);
        }

        /// <summary>
        /// The bounds the window returns to when it is no longer maximized.
        /// </summary>
        public Rect GetProperRestoreBounds()
        {
            if (_boundsBeforeMaximize.HasValue)
                return _boundsBeforeMaximize.Value;
            if (!RestoreBounds.IsEmpty)
                return RestoreBounds;
            return new Rect(Left, Top, Width, Height);
        }

        private void ApplyMaximizeMode(MaximizeModes oldMode, MaximizeModes newMode)
        {
            bool wasFullScreen = oldMode == MaximizeModes.FullScreen || oldMode == MaximizeModes.FullScreenOnScreen;
            bool isFullScreen = newMode == MaximizeModes.FullScreen || newMode == MaximizeModes.FullScreenOnScreen;
            if (oldMode == MaximizeModes.NoMaximize && newMode != MaximizeModes.NoMaximize)
                _boundsBeforeMaximize = GetProperRestoreBounds();
            if (isFullScreen && !wasFullScreen)
            {
                _windowStyleBeforeFullScreen = WindowStyle;
                _resizeModeBeforeFullScreen = ResizeMode;
                // A borderless maximized window covers its whole screen, the task bar too.
                WindowState = WindowState.Normal;
                WindowStyle = WindowStyle.None;
                ResizeMode = ResizeMode.NoResize;
            }
            else if (wasFullScreen && !isFullScreen)
            {
                WindowStyle = _windowStyleBeforeFullScreen;
                ResizeMode = _resizeModeBeforeFullScreen;
            }

            if (newMode == MaximizeModes.NoMaximize)
            {
                WindowState = WindowState.Normal;
                if (_boundsBeforeMaximize.HasValue)
                {
                    Rect bounds = _boundsBeforeMaximize.Value;
                    Left = bounds.Left;
                    Top = bounds.Top;
                    Width = bounds.Width;
                    Height = bounds.Height;
                    _boundsBeforeMaximize = null;
                }
            }
            else
            {
                WindowState = WindowState.Maximized;
            }
        }

        private const int WM_NCMOUSEMOVE = 0x00A0;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int HTCAPTION = 2;

        /// <summary>
        /// Raised when a mouse button goes down on the window's title bar (the client's (240) detached windows end their
        /// preview mode with it).
        /// </summary>
        public event RoutedEventHandler TitleBarMouseDown;

        /// <summary>
        /// Raised when the mouse moves over the window's frame or title bar.
        /// </summary>
        public event RoutedEventHandler NonClientAreaMouseMove;

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource)?.AddHook(NonClientAreaHook);
        }

        private System.IntPtr NonClientAreaHook(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
        {
            if (msg == WM_NCLBUTTONDOWN && wParam.ToInt32() == HTCAPTION)
                TitleBarMouseDown?.Invoke(this, new RoutedEventArgs());
            else if (msg == WM_NCMOUSEMOVE)
                NonClientAreaMouseMove?.Invoke(this, new RoutedEventArgs());
            return System.IntPtr.Zero;
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSWindowAutomationPeer(this);
        }
    }
}
