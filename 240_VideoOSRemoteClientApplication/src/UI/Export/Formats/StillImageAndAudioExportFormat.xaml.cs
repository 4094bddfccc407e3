/*
 * Export-format panel whose state lives in a StillImageFormatViewModel. The constructor builds
 * that view model from the export data and controller manager and sets it as DataContext before
 * InitializeComponent, so bindings in the markup resolve against it. IncludeFormat passes straight
 * through to the view model. TitleStatic lets callers read the localized title without an
 * instance, and Title and Description come from the same localized resources.
 */
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    partial class StillImageAndAudioExportFormat : UserControl, IExportFormatter
    {
        public StillImageFormatViewModel ViewModel { get; private set; }

        public StillImageAndAudioExportFormat(ExportData exportData, ControllerManager controllerManager)
        {
            this.ViewModel = new StillImageFormatViewModel(exportData, controllerManager);
            this.DataContext = this.ViewModel;
            InitializeComponent();
        }

        public bool IncludeFormat
        {
            get { return this.ViewModel.IncludeFormat; }
            set { this.ViewModel.IncludeFormat = value; }
        }

        public static string TitleStatic
        {
            get { return resources.Strings.JPEGTitle; }
        }

        public string Title
        {
            get { return TitleStatic; }
        }

        public string Description
        {
            get { return resources.Strings.JPEGDescription; }
        }

        public UserControl UserControl
        {
            get { return this; }
        }
    }
}
