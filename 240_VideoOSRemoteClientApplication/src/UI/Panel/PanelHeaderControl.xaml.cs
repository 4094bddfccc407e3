/*
 * WPF header of the side panel. It exposes the header text, the close tooltip and CanShowSidePane
 * for binding. CanShowSidePane is read from the application controller at construction and kept in
 * sync through its change event, and only real changes raise PropertyChanged. Clicking the toggle
 * hides the side pane and unchecks the toggle again.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data.UserSetting;
using VideoOS.RemoteClient.Application.Diagnostics;
using VideoOS.RemoteClient.Application.UI.Panel.resources;

namespace VideoOS.RemoteClient.Application.UI.Panel
{
    /// <summary>
    /// Interaction logic for PanelHeaderControl.xaml
    /// </summary>
    public partial class PanelHeaderControl : UserControl, INotifyPropertyChanged
    {
        private bool _canShowSidePane;
        public event PropertyChangedEventHandler PropertyChanged;

        public PanelHeaderControl()
        {
            // The tooltip is set before InitializeComponent because this auto property raises no
            // change notification, so bindings must find the value when the XAML loads.
            CloseSidePanesTooltip = Strings.CloseSidePanesTooltip;
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            InitializeComponent();
            // After loading, if the control is connected to a window with an HwndTarget, rendering
            // for that whole window is switched to software only. When the source is null, nothing
            // changes.
            Loaded += (a, b) => {
                PresentationSource source = PresentationSource.FromVisual(this);
                if (source != null)
                {
                    HwndTarget ht = source.CompositionTarget as HwndTarget;
                    if (ht != null)
                    {
                        ht.RenderMode = RenderMode.SoftwareOnly;
                    }
                }
            };
            // The initial value is read before subscribing, and the handler later copies each new
            // value through the setter.
            CanShowSidePane = Application.ControllerManager.ApplicationController.CanShowSidePane;
            Application.ControllerManager.ApplicationController.CanShowSidePaneChanged += ApplicationController_CanShowSidePaneChanged;
        }

        internal bool CanShowSidePane
        {
            get { return _canShowSidePane; }
            set
            {
                // Assigning an unchanged value raises no PropertyChanged.
                if (_canShowSidePane != value)
                {
                    _canShowSidePane = value;
                    FirePropertyChanged("CanShowSidePane");
                }
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps a concurrent unsubscribe between the null
            // check and the call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void ApplicationController_CanShowSidePaneChanged(object sender, EventArgs e)
        {
            CanShowSidePane = Application.ControllerManager.ApplicationController.CanShowSidePane;
        }

        private void OpenToggle_Click(object sender, RoutedEventArgs e)
        {
            Application.ControllerManager.ApplicationController.HideSidePane();
            // The toggle is reset to unchecked, so it is ready for the next click.
            _openToggle.IsChecked = false;
        }

        #region Bindings

        public string PanelHeaderText
        {
            get
            {
                // Read on each binding access. No change notification is ever raised for it.
                return ControllerManager.OemResourceController.PanelSectionHeader;
            }
        }

        public string CloseSidePanesTooltip { get; private set; }
        #endregion
    }
}
