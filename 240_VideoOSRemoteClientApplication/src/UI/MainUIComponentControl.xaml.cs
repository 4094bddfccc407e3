/*
 * Hosts a window's workspace header, content area and optional left panel, and overlays a
 * window-number tooltip whose colors follow the active theme. The constructor must run first: it
 * sets itself as DataContext so the XAML binds to its notifying properties, then builds the
 * visuals and subscribes to the window manager's tooltip-visibility event and the theme
 * controller's change event. Callers then fill the areas through Initialize and SetPanelControls,
 * and may empty the content and left panels again with ClearPanelControls. On unload the two event
 * subscriptions are removed.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using Label = System.Windows.Forms.Label;
using UserControl = System.Windows.Controls.UserControl;

namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// Holder of the Workspace and Panel plugin UI
    /// Only one instance per windows.
    /// </summary>
    public partial class MainUIComponentControl : UserControl, INotifyPropertyChanged
    {
        #region Private Fields        

        /// <summary>
        /// Backing field for ShowPanel; derived classes can read or write it directly, which
        /// bypasses the PropertyChanged notification the setter raises.
        /// </summary>
        protected bool _showPanel;
        private bool _showFullScreenView;
        
        #endregion

        #region Public Methods

        public MainUIComponentControl()
            : this(null)
        {
            
        }
        
        #region Private Methods

        private bool _showWindowTooltip;
        /// <summary>
        /// Placeholder only; the constructor replaces it with the window number before the control
        /// is shown.
        /// </summary>
        private string _windowTooltip = "-1";
        private IMainWindowManager _windowManager;

        /// <summary>
        /// Set things up before we load content
        /// </summary>
        /// <param name="windowManager"></param>
        public MainUIComponentControl([NotNull] IMainWindowManager windowManager)
        {
            windowManager.NullCheck();
            
            _windowManager = windowManager;

            // Set before InitializeComponent so the bindings created from the XAML resolve against
            // this control's own properties from the start.
            DataContext = this;
            InitializeComponent();
            // Registers this control with the theme controller before the tooltip colors are
            // applied below.
            _windowManager.ControllerManager.ThemeController.AddWpfControl(this, false);
            _windowManager.IsWindowTooltipVisibleChangedEvent += WindowManager_IsWindowTooltipVisibleChangedEvent;
            _windowManager.ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
            // ThemeTooltip and the text assignment use toolTipPanel and tooltipText, which
            // InitializeComponent has just created; calling them before it would hit null fields.
            ThemeTooltip();
            SetupWindowShortcutNumber();
            // The label text is copied once here; a later change to WindowTooltip raises
            // PropertyChanged but nothing in this class reassigns tooltipText.Text.
            tooltipText.Text = WindowTooltip;
        }

        private void SetupWindowShortcutNumber()
        {
            // Invariant culture keeps the number in plain digits whatever the user's locale, e.g.
            // window 3 becomes "3".
            WindowTooltip = _windowManager.WindowNumber.ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Appends the element to the header panel; each call adds another child, and
        /// ClearPanelControls does not remove it.
        /// </summary>
        public void Initialize(FrameworkElement workSpaceControl)
        {
            _workSpaceHeaderPanel.Children.Add(workSpaceControl);
        }

        private void WindowManager_IsWindowTooltipVisibleChangedEvent(object sender, System.EventArgs e)
        {
            // Copies the manager's current flag rather than toggling, so repeated events cannot
            // drift out of step; the setter only notifies on a real change.
            ShowWindowTooltip = _windowManager.IsWindowTooltipVisible;
        }

                
        /// <summary>
        /// Bound to the check in the view bar
        /// </summary>
        public bool ShowPanel
        {
            get
            {
                return _showPanel;
            }
            set
            {
                // Raising the event only when the value differs means setting the same value twice
                // notifies once.
                if (_showPanel != value)
                {
                    _showPanel = value;
                    FirePropertyChanged("ShowPanel");
                }
            }
        }

        protected bool _canShowPanel = true;

        /// <summary>
        /// Bound to the check in the view bar
        /// </summary>
        public bool CanShowPanel
        {
            get
            {
                return _canShowPanel;
            }
            set
            {
                if (_canShowPanel != value)
                {
                    _canShowPanel = value;
                    FirePropertyChanged("CanShowPanel");
                }
            }
        }

        /// <summary>
        /// Bound to the name of the chk box in the bottom, in charge to toggle full screen
        /// </summary>
        public bool ShowFullScreenView
        {
            get
            {
                return _showFullScreenView;
            }
            set
            {
                if (_showFullScreenView != value)
                {
                    _showFullScreenView = value;
                    FirePropertyChanged("ShowFullScreenView");
                }
            }
        }

        /// <summary>
        /// Text for the window-number tooltip; strings compare by value, so assigning the same
        /// number again raises nothing.
        /// </summary>
        public string WindowTooltip
        {
            get
            {
                return _windowTooltip;
            }
            set
            {
                if (_windowTooltip != value)
                {
                    _windowTooltip = value;
                    FirePropertyChanged("WindowTooltip");
                }
            }
        }

        public bool ShowWindowTooltip
        {
            get
            {
                return _showWindowTooltip;
            }
            set
            {
                if (_showWindowTooltip != value)
                {
                    _showWindowTooltip = value;
                    FirePropertyChanged("ShowWindowTooltip");
                }
            }
        }

        #endregion

        /// <summary>
        /// The content control is required and the panel control optional; both are appended, so
        /// call ClearPanelControls first when replacing them or the old children stay next to the
        /// new ones.
        /// </summary>
        public void SetPanelControls([NotNull] FrameworkElement contentManagerControl, [CanBeNull] FrameworkElement panelManagerControl)
        {
            _contentPanel.Children.Add(contentManagerControl);
            if (panelManagerControl != null)
            {
                _leftPanel.Children.Add(panelManagerControl);
            }
        }

        public void ClearPanelControls()
        {            
            _contentPanel.Children.Clear();
            _leftPanel.Children.Clear();
        }

        #region Private Methods
               
        private void WindowsFormsHost_OnLoaded(object sender, RoutedEventArgs e)
        {
            var target = sender as WindowsFormsHost;
            // Moves the host's native window to the top of the Z order once loaded, keeping its
            // size and position, so it is drawn above sibling windows.
            if (target != null)
            {
                // SWP_NOSIZE | SWP_NOMOVE
                NativeMethods.SetWindowPos(target.Handle, NativeMethods.HWND_TOP, 0, 0, 0, 0, 3);
            }
        }

        private void WindowsFormsHost_OnUnloaded(object sender, RoutedEventArgs e)
        {
            var target = sender as WindowsFormsHost;
            // Disposes the host when it leaves the visual tree; the null-conditional skips any
            // sender that is not a WindowsFormsHost.
            target?.Dispose();
        }

        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            ThemeTooltip();
        }

        private void ThemeTooltip()
        {
            // The panel gets the border color and the label the background and text colors; values
            // are read from the application-wide controller on every call, so each theme change
            // takes effect here.
            toolTipPanel.BackColor = Application.ControllerManager.ThemeController.SCTooltipBorderColor;
            tooltipText.BackColor = Application.ControllerManager.ThemeController.SCTooltipBackgroundColor;
            tooltipText.ForeColor = Application.ControllerManager.ThemeController.SCTooltipForegroundColor;
        }

        private void MainUIComponentControlOnUnloaded(object sender, RoutedEventArgs e)
        {
            // Cleanup to avoid memory leak
            _windowManager.IsWindowTooltipVisibleChangedEvent -= WindowManager_IsWindowTooltipVisibleChangedEvent;
            // Removes exactly the two handlers added in the constructor; nothing in this class
            // subscribes them again if the control is loaded once more.
            _windowManager.ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
        }
        #endregion
        #endregion

        #region INotifyPropertyChanged implementation
        
        public event PropertyChangedEventHandler PropertyChanged;                

        private void FirePropertyChanged(string propertyName)
        {
            // Checks for subscribers first, since invoking an event with none attached would throw
            // a NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
