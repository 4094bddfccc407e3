/*
 * Dialog that shows the details of an access control export. The constructor registers the window
 * with the theme controller and sets the application icon before loading the XAML. Initialize must
 * then be called to supply the data. The details expander opens automatically when the view model
 * reports errors or important information.
 */
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Interaction logic for ExportEventDetailsDialog.xaml
    /// </summary>
    public partial class ExportEventDetailsDialog : Window
    {
        private ExportEventDetailsViewModel _viewModel;

        public ExportEventDetailsDialog()
        {
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            Icon = Controllers.OemResourceController.Instance.ApplicationIcon;
            
            InitializeComponent();
        }

        /// <summary>
        /// Sets the DataContext, so bindings show no data until this method has been called.
        /// </summary>
        internal void Initialize(ExportSettings exportSettings)
        {
            _viewModel = new ExportEventDetailsViewModel(exportSettings);
            DataContext = _viewModel;

            this._showDetailsExpander.IsExpanded = _viewModel.ExportHasErrorsOrImportantInfo;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
