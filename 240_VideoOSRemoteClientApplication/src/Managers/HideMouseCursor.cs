using System;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Tells whether HideMouseCursor has just shown or hidden the mouse pointer.
    /// </summary>
    public class MouseVisibilityEventArgs : EventArgs
    {
        public MouseVisibilityEventArgs(bool isMouseVisible)
        {
            IsMouseVisible = isMouseVisible;
        }

        public bool IsMouseVisible { get; }
    }

    /// <summary>
    /// Hides the mouse pointer over the client's windows once it has stood still for the interval of the
    /// HideMousePointerInterval option, and shows it again when it moves. Runs from login to logout.
    /// </summary>
    internal sealed class HideMouseCursor : IDisposable
    {
        /// <summary>
        /// The option's choices in their order: disabled, then 5, 10, 20 and 30 seconds.
        /// </summary>
        private static readonly int[] IntervalSeconds = { 0, 5, 10, 20, 30 };

        private DispatcherTimer _timer;
        private System.Drawing.Point _lastPosition;
        private DateTime _lastMoved;
        private bool _isMouseVisible = true;

        public static HideMouseCursor Instance { get; } = new HideMouseCursor();

        public event EventHandler<MouseVisibilityEventArgs> MouseVisibilityChanged;

        public void Start()
        {
            if (_timer != null)
                return;
            _lastPosition = System.Windows.Forms.Control.MousePosition;
            _lastMoved = DateTime.UtcNow;
            _timer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Background, Timer_Tick, Dispatcher.CurrentDispatcher);
        }

        public void Stop()
        {
            if (_timer == null)
                return;
            _timer.Stop();
            _timer = null;
            SetMouseVisible(true);
        }

        public void Dispose()
        {
            Stop();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            var position = System.Windows.Forms.Control.MousePosition;
            if (position != _lastPosition)
            {
                _lastPosition = position;
                _lastMoved = DateTime.UtcNow;
                SetMouseVisible(true);
                return;
            }
            var option = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.HideMousePointerInterval) as EnumOption;
            int seconds = option == null ? 0 : IntervalSeconds[Convert.ToInt32(option.Value)];
            if (seconds > 0 && DateTime.UtcNow - _lastMoved >= TimeSpan.FromSeconds(seconds))
                SetMouseVisible(false);
        }

        private void SetMouseVisible(bool visible)
        {
            if (_isMouseVisible == visible)
                return;
            _isMouseVisible = visible;
            Mouse.OverrideCursor = visible ? null : Cursors.None;
            MouseVisibilityChanged?.Invoke(this, new MouseVisibilityEventArgs(visible));
        }
    }
}
