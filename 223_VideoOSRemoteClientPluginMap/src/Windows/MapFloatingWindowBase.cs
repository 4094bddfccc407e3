using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.Common.Telemetry;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Screen = VideoOS.RemoteClient.Plugin.Map.Util.Screen;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// This base class for windows, keep a reference to the global/central MapUserControl so that it is available by every window
    /// and can among others handle common keys like Ctrl-I in the windows.
    /// </summary>
    internal class MapFloatingWindowBase : Window
    {
        protected ILogger _clientLogger;               // for support information

        protected bool _finalShutdown;      // What state are we trying to go to.
        private Visibility _visibilityStateOnClose = Visibility.Collapsed;
        private MapUserControl _mapUserControl;


        /// <summary>
        /// Keep a reference to the global/central map usercontrol
        /// so that a key to e.g. close the window can be set up in this base class for all windows.
        /// </summary>
        internal MapUserControl MapUserControl
        { // This reference is needed by all windows
            get { return _mapUserControl; }
            set
            {
                _mapUserControl = value;

                // When MapUserControl is passed to this window, add themeController
                if (_mapUserControl?.ControllerManager != null)
                    _mapUserControl.ControllerManager.ThemeController.AddWpfControl(this, false);
            }
        }
        internal Visibility VisibilityStateOnClose
        {
            get { return _visibilityStateOnClose; }
            set { _visibilityStateOnClose = value; }
        }
        /// <summary>
        /// Owned by the main window so it floats above it. Derived windows may set a different
        /// Owner later.
        /// </summary>
        internal MapFloatingWindowBase()
            : base()
        {
            _clientLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
            ShowInTaskbar = false;
            WindowStyle = WindowStyle.ToolWindow;
            ResizeMode = ResizeMode.NoResize;
            AllowDrop = true;

            Owner = System.Windows.Application.Current.MainWindow;
            Closing += new CancelEventHandler(Window_Closing);
            StateChanged += Window_StateChanged;
            KeyDown += MapFloatingWindowBase_KeyDown;
            DragEnter += MapFloatingWindowBase_DragEnter;

            FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        /// <summary>
        /// Keys pressed here are re-raised on the map control, so map shortcuts still work while a
        /// floating window has focus.
        /// </summary>
        private void MapFloatingWindowBase_KeyDown(object sender, KeyEventArgs e)
        {
            if (_mapUserControl != null)
                _mapUserControl.RaiseEvent(e);
        }

        /// <summary>
        /// AllowDrop is on only so this handler runs and can refuse every drop onto these windows.
        /// </summary>
        private void MapFloatingWindowBase_DragEnter(object sender, DragEventArgs e)
        {
            Mouse.SetCursor(Cursors.No);
            e.Effects = DragDropEffects.None;
        }


        /// <summary>
        /// Minimizing means hiding. The state is reset to Normal first so the next Show is not
        /// minimized, and Close then becomes a hide.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                Visibility = Visibility.Collapsed;
                WindowState = WindowState.Normal;
                this.Close();
            }
        }

        /// <summary>
        /// Unless _finalShutdown is set, closing is cancelled and the window is only collapsed, so
        /// the same instance can be shown again. On final shutdown every handler is detached and
        /// the map control released.
        /// </summary>
        void Window_Closing(object sender, CancelEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            if (!_finalShutdown)
            {
                e.Cancel = true;
            }
            else
            {
                _mapUserControl = null;
                Closing -= Window_Closing;
                StateChanged -= Window_StateChanged;
                KeyDown -= MapFloatingWindowBase_KeyDown;
                DragEnter -= MapFloatingWindowBase_DragEnter;
            }
        }
    }
    
}
