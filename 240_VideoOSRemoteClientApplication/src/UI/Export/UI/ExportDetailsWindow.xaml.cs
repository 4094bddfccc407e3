/*
 * Shows the details of an export in a window whose details section starts open only when the bound
 * view model reports errors or important information. The constructor registers the window with
 * the theme controller before InitializeComponent, then sets the icon and flow direction. The
 * expander's Expanded and Collapsed handlers show or hide the details grid, and the button handler
 * closes the window.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    /// <summary>
    /// Interaction logic for ExportDetailsWindow.xaml
    /// </summary>
    public partial class ExportDetailsWindow : Window
    {
        private ExportDetailsModelView _viewModel;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Property is used from binding")]
        public string SmartClientPlayerDetailsTitle => string.Format(CultureInfo.CurrentCulture, Export.ExportDetailsDialog.resources.Strings.SmartClientPlayerDetailsTitle, OemResourceController.Instance.MeltaLioString);

        public ExportDetailsWindow()
        {
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            Icon = OemResourceController.Instance.ApplicationIcon;
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;
            // The expander state is set again on every DataContext change, not only once at
            // construction.
            DataContextChanged += ExportDetailsDialog_DataContextChanged;
        }

        private void ExportDetailsDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext of any other type leaves _viewModel null and the expander as it was.
            _viewModel = DataContext as ExportDetailsModelView;
            if (_viewModel != null)
            {
                _showDetailsExpander.IsExpanded = _viewModel.ExportHasErrorsOrImportantInfo;
            }
        }
        private void _showDetailsExpander_Expanded(object sender, RoutedEventArgs e)
        {
            _detailsGrid.Visibility = Visibility.Visible;
        }

        private void _showDetailsExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            _detailsGrid.Visibility = Visibility.Collapsed;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
