/*
 * Dialog window that hosts the dashboard details control. It gives the control a reference to this
 * window, binds the window icon one-way to the control's DialogIcon, and registers itself with
 * DetailsWindowWrapper.
 */
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Dashboard.List;

namespace VideoOS.UI.Common.WPF.Dashboard.Details
{
    /// <summary>
    /// Interaction logic for DashboardDetailsWindow.xaml
    /// </summary>
    public partial class DashboardDetailsWindow : VideoOSWindow
    {
        public System.Windows.Controls.WebBrowser Browser
        {
            // Passes straight through to the hosted control's browser.
            get => _dashboardDetails.Browser;
            set => _dashboardDetails.Browser = value;
        }

        public DashboardDetailsWindow()
        {
            InitializeComponent();
            _dashboardDetails.OwnerWindow = this;
            Binding iconBinding = new Binding("DialogIcon") { Source = _dashboardDetails, Mode = BindingMode.OneWay };
            SetBinding(IconProperty, iconBinding);
            DetailsWindowWrapper.Add(this);
        }
    }
}
