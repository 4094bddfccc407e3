/*
 * WPF control that lays out a detached window. It has a header slot filled through Initialize, a
 * content slot swapped through SetPanelControls and ClearPanelControls, and a tooltip panel
 * showing the window number. The control is its own DataContext and raises PropertyChanged from
 * its property setters only when a value changes, so XAML bindings follow the visibility and
 * tooltip properties. It listens to the window manager for tooltip visibility and to the theme
 * controller for colour changes. Close removes both handlers, disposes the forms host and empties
 * both panels, so the owner must call it to release them.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.MultiWindow {
    /// <summary>
    /// Active Control For Detached View 
    /// </summary>
    public partial class DetachedViewControl : System.Windows.Controls.UserControl, INotifyPropertyChanged {
        [NotNull]
        private readonly IDetachedWindowManager _windowManager;
        [NotNull]
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// True = show title panel (i.e. window close and minimize)
        /// </summary>
        private Visibility _titlePanelVisibility;

        private bool _showWindowTooltip;
        /// <summary>
        /// This initial value is replaced in the constructor by the window number before anything
        /// reads it for display.
        /// </summary>
        private string _windowTooltip = "-1";
            
        public event PropertyChangedEventHandler PropertyChanged;
        private void FirePropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public DetachedViewControl([NotNull] IDetachedWindowManager windowManager) {
            // DataContext is set to the control itself before InitializeComponent, so the bindings
            // declared in XAML resolve against this control's properties.
            this.DataContext = this;
            InitializeComponent();

            windowManager.NullCheck(nameof(windowManager));
            _windowManager = windowManager;
            _controllerManager = _windowManager.ControllerManager;
            _controllerManager.ThemeController.AddWpfControl(this, false);
            
            // The invariant culture gives plain digits for the window number, for example 3
            // becomes "3", whatever the user's locale.
            WindowTooltip = _windowManager.WindowNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            _windowManager.IsWindowTooltipVisibleChangedEvent += WindowManager_IsWindowTooltipVisibleChangedEvent;
            
            _controllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
            // The current theme colours are applied immediately. Later theme changes reapply them
            // through the handler.
            ThemeTooltip();

            // The text is copied once here. The code shows no path that updates tooltipText.Text
            // when WindowTooltip changes later.
            tooltipText.Text = WindowTooltip;
        }
        public Visibility TitlePanelVisibility {
            get => _titlePanelVisibility;
            set {
                if (_titlePanelVisibility != value) {
                    _titlePanelVisibility = value;
                    FirePropertyChanged(nameof(TitlePanelVisibility));
                }
            }
        }

        public string WindowTooltip {
            get => _windowTooltip;
            set {
                if (_windowTooltip != value) {
                    _windowTooltip = value;
                    FirePropertyChanged(nameof(WindowTooltip));
                }
            }
        }

        public bool ShowWindowTooltip {
            get => _showWindowTooltip;
            set {
                if (_showWindowTooltip != value) {
                    _showWindowTooltip = value;
                    FirePropertyChanged(nameof(ShowWindowTooltip));
                }
            }
        }

        private Visibility _workspaceHeaderPanelVisibility;
        public Visibility WorkspaceHeaderPanelVisibility
        {
            get => _workspaceHeaderPanelVisibility;
            set
            {
                if (_workspaceHeaderPanelVisibility != value)
                {
                    _workspaceHeaderPanelVisibility = value;
                    FirePropertyChanged(nameof(WorkspaceHeaderPanelVisibility));
                }
            }
        }

        private void WindowManager_IsWindowTooltipVisibleChangedEvent(object sender, EventArgs e) {
            // ShowWindowTooltip starts false and changes only through this handler, so the tooltip
            // stays hidden until the window manager reports a change.
            ShowWindowTooltip = _windowManager.IsWindowTooltipVisible;
        }
        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e) {
            ThemeTooltip();
        }

        public void Initialize(FrameworkElement workspaceHeaderPanelControl)
        {
            // Children are appended, not replaced. DetachedView calls this once, right after
            // construction.
            _workSpaceHeaderPanel.Children.Add(workspaceHeaderPanelControl);
        }

        public void SetPanelControls(FrameworkElement contentManagerControl) {
            // This appends without clearing. DetachedView calls ClearPanelControls first whenever
            // the selected workroom changes.
            _contentPanel.Children.Add(contentManagerControl);
        }

        public void ClearPanelControls() {
            _contentPanel.Children.Clear();
        }

        public void Close()
        {
            // cleaning up bindings
            _windowManager.IsWindowTooltipVisibleChangedEvent -= WindowManager_IsWindowTooltipVisibleChangedEvent;
            _controllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;

            // Setting the field to null afterwards makes a repeated Close skip this block instead
            // of touching a disposed host.
            if (_formsHost != null)
            {
                // The hosted control is detached before the host is disposed.
                _formsHost.Child = null;
                _formsHost.Dispose();
                _formsHost = null;
            }
            _workSpaceHeaderPanel.Children.Clear();
            _contentPanel.Children.Clear();
        }

        private void ThemeTooltip()
        {
            // The border, background and foreground colours come from the theme controller's
            // tooltip settings. This method is called at construction and on every theme change.
            toolTipPanel.BackColor = Application.ControllerManager.ThemeController.SCTooltipBorderColor;
            tooltipText.BackColor = Application.ControllerManager.ThemeController.SCTooltipBackgroundColor;
            tooltipText.ForeColor = Application.ControllerManager.ThemeController.SCTooltipForegroundColor;
        }

        /// <summary>
        /// Workaround for improper z-ordering when user navigates through video toolbar and clicks another WindowsFormsHost
        /// Solution: setting WindowsFormsHost z-order on Loaded fixes/resolves the problem
        ///
        /// Reproduce problem:
        /// 1. In Smartclient (1 window is enough) move the mouse over the video playback area and scroll before the toolbar appears. Observe that zoom window moves.
        /// 2. 'Frame by frame next' one level by pressing '>', 'Play', and then 'Rewind' one level by pressing '<'
        /// 3. Scroll with mouse in video playback area
        /// Now the zoom window incorrectly remains in its position
        /// Problem is caused assigning 'WindowsFormsHost...AccessibilityObject.Owner = this;' in PresentationControl.AttachHwndHosts(..)
        /// </summary>
        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e) {
            var frameworkElement = sender as WindowsFormsHost;
            if (frameworkElement != null) {
                // This moves the host's window to the top of the z-order. SWP_NOMOVE and
                // SWP_NOSIZE make the zero coordinates and size ignored, so the window keeps its
                // position and size.
                NativeMethods.SetWindowPos( frameworkElement.Handle, NativeMethods.HWND_TOP, 0, 0, 0, 0,
                    NativeMethods.SWP_NOMOVE| NativeMethods.SWP_NOSIZE );
            }
        }
    }
}
