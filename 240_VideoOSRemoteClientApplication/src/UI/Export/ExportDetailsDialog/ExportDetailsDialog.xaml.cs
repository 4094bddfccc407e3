/*
 * A dialog that shows the details of an export, plus a converter that maps message levels to
 * icons. After construction, `Initialize` must be called to create the view model and set it as
 * the `DataContext`. It also opens the details expander when the export has errors or important
 * information. The expander events show and hide the details grid. The hyperlink handler opens the
 * export location as a process and logs any failure instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;

namespace VideoOS.RemoteClient.Application.UI.Export.ExportDetailsDialog
{
    public partial class ExportDetailsDialog : Window
    {
        private ExportDetailsModelView _viewModel;
        /// <summary>
        /// Inserts the OEM product string into the localized title format.
        /// </summary>
        public string SmartClientPlayerDetailsTitle => string.Format(resources.Strings.SmartClientPlayerDetailsTitle, Controllers.OemResourceController.Instance.MeltaLioString);

        public ExportDetailsDialog()
        {
            // Registers the window with the theme controller before `InitializeComponent` builds
            // the visual tree.
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            this.Icon = Controllers.OemResourceController.Instance.ApplicationIcon;
            InitializeComponent();
        }

        internal void Initialize(ExportDetails exportDetails)
        {
            _viewModel = new ExportDetailsModelView(exportDetails);
            this.DataContext = _viewModel;
            // The expander starts open only for exports with errors or important information.
            // Setting `IsExpanded` to true raises `Expanded`, so the grid visibility follows.
            _showDetailsExpander.IsExpanded = _viewModel.ExportHasErrorsOrImportantInfo;

        }

        private void ExportLocationHyperLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Starts empty so the log message still has a value if reading `LocalPath` throws.
            var path = "";
            try
            {
                path = e.Uri.LocalPath;
                Process.Start(new ProcessStartInfo(path));
            }
            catch (Exception exception)
            {
                ILog logger = LogManager.GetLogger("ClientLogger");
                logger?.LogError("Opening the export path failed with exception: " + exception.Message + ". The path was: " + path);
            }
            // Marked handled whether or not opening succeeded, so the hyperlink does no navigation
            // of its own.
            e.Handled = true;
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

    public class WarningLevelToImageConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a `MessageLevel` gives null, which means no image.
            if (value.GetType() != typeof(MessageLevel))
                return null;

            switch ((MessageLevel)value)
            {
                // Only `Error` gets an image, and each call creates a new `BitmapImage`.
                // `ImportantInfo`, `Info` and every other level give null.
                case MessageLevel.Error:
                    return new BitmapImage(new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/Content/ClientMessageArea/resources/Error24.png"));
                case MessageLevel.ImportantInfo:
                case MessageLevel.Info:
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
