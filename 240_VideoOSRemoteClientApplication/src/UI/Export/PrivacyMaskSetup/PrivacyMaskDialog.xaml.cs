/*
 * Shows a privacy mask component for an export and returns the mask the user sets up. The
 * constructor themes the window, builds the XAML controls, passes the export's start time to the
 * component and keeps the chosen export settings until Window_Loaded hands them over. OK and
 * Cancel only set DialogResult, and callers then read PrivacyMask from the component. The help
 * command and the help button open the same help topic.
 */
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

using ApplicationLanguageControl = VideoOS.RemoteClient.Application.Common.LanguageControl;

namespace VideoOS.RemoteClient.Application.UI.Export.PrivacyMaskSetup
{
    /// <summary>
    /// Interaction logic for PrivacyMaskDialog.xaml
    /// </summary>
    internal partial class PrivacyMaskDialog : Window
    {
        /// <summary>
        /// Stored here and applied to the component only once the window has loaded.
        /// </summary>
        private ExportSettings _initialSelectedExportSettings;

        internal VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.PrivacyMask PrivacyMask
        {
            get
            {
                return _privacyMaskComponent.PrivacyMask;
            }
        }

        public PrivacyMaskDialog(ExportData exportData, ExportSettings selectedExportSettings)
        {
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            this.Icon = Controllers.OemResourceController.Instance.ApplicationIcon;

            // Must run before the component is touched below, because _privacyMaskComponent is
            // created from the XAML by this call.
            InitializeComponent();

            _privacyMaskComponent.ExportStartTime = exportData.TimeInterval.StartTime;
            _initialSelectedExportSettings = selectedExportSettings;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _privacyMaskComponent.SelectedExportSettings = _initialSelectedExportSettings;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog, which then returns this
            // value.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            VideoOS.UI.Common.Forms.OnlineHelp.ShowHelp(1132, null, ApplicationLanguageControl.SelectedLanguage.Name);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            VideoOS.UI.Common.Forms.OnlineHelp.ShowHelp(1132, null, ApplicationLanguageControl.SelectedLanguage.Name);
        }
    }
}
