/*
 * Shows export settings in a dialog whose DataContext is an ExportSettingsWindowViewModel. When
 * the data context changes, the format tab control is cleared and refilled with one tab per format
 * the view model reports as available. Each tab hosts a format control bound to that format's sub
 * view model. Help requests and the OK button are handled here, and OK closes the dialog with a
 * true result.
 */
using System;
using System.Globalization;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.DisplayCommands;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.UI.Common.WPF.Controls;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    /// <summary>
    /// Interaction logic for ExportSettingsDialog.xaml
    /// </summary>
    public partial class ExportSettingsDialog
    {
        /// <summary>
        /// Set by the constructor, which rejects null.
        /// </summary>
        VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportSettingsWindowViewModel _vm;

        /// <summary>
        /// SmartClient Player Title.
        /// </summary>
        public static string SmartClientPlayerTitle
        {
            // Fills the Strings.DatabaseTitle format with the OEM MeltaLioString, so the tab
            // header follows the current culture and the OEM resources.
            get { return string.Format(CultureInfo.CurrentCulture, Strings.DatabaseTitle, OemResourceController.Instance.MeltaLioString); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSettingsDialog"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">vm</exception>
        public ExportSettingsDialog(VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportSettingsWindowViewModel vm)
        {
            _vm = vm ?? throw new ArgumentNullException("vm");

            InitializeComponent();
            // Assigned after InitializeComponent so that _formatTab exists when the data-context
            // handler fills the tabs.
            DataContext = _vm;
        }

        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            ApplicationController.ShowHelp(1132);
        }

        /// <summary>
        /// Runs for each new data context. A value that is not an ExportSettingsWindowViewModel,
        /// including null, leaves the existing tabs as they are.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportSettingsWindowViewModel vm = e.NewValue as VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportSettingsWindowViewModel;
            if (vm != null)
            {
                // Clearing first keeps tabs from being duplicated when the data context is
                // replaced.
                _formatTab.Items.Clear();

                // Tabs are added in a fixed order: player, video clip, merged video clip, still
                // image. Each tab gets an automation ID for UI automation.
                if (vm.SmartClientPlayerFormatIsAvailable)
                {
                    VideoOSTabItemSub tabItem = new VideoOSTabItemSub { Header = SmartClientPlayerTitle, Content = new SmartClientPlayerExportFormat {DataContext = vm.SmartClientPlayerFormatViewModel } };
                    tabItem.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "SettingsFormatPlayerTab");
                    _formatTab.Items.Add(tabItem);
                }

                if (vm.VideoClipExportFormatIsAvailable)
                {
                    VideoOSTabItemSub tabItem = new VideoOSTabItemSub { Header = Strings.AVITitle, Content = new VideoClipExportFormat {DataContext = vm.VideoClipExportFormatViewModel}};
                    tabItem.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "SettingsFormatVideoClipTab");
                    _formatTab.Items.Add(tabItem);
                }

                if (vm.VideoClipMergedExportFormatIsAvailable)
                {
                    VideoOSTabItemSub tabItem = new VideoOSTabItemSub { Header = Strings.MergedMediaTitle, Content = new VideoClipMergedExportFormat {DataContext = vm.VideoClipMergedExportFormatViewModel}};
                    tabItem.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "SettingsFormatVideoClipMergedTab");
                    _formatTab.Items.Add(tabItem);
                }

                if (vm.StillImageFormatIsAvailable)
                {
                    VideoOSTabItemSub tabItem = new VideoOSTabItemSub { Header = Strings.JPEGTitle, Content = new StillImageAndAudioExportFormat { DataContext = vm.StillImageFormatViewModel } };
                    tabItem.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "SettingsFormatStillImageTab");
                    _formatTab.Items.Add(tabItem);
                }

                // Focuses the first tab that was added; if none was added, nothing gets focus. For
                // example, if only the video clip and still image formats are available, the video
                // clip tab gets focus.
                if (_formatTab.Items.Count > 0)
                {
                    (_formatTab.Items[0] as VideoOSTabItemSub).Focus();
                }
            }
        }

        private void Help_OnClick(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Setting DialogResult to true tells the ShowDialog caller that the settings were
        /// accepted.
        /// </summary>
        private void Ok_OnClick(object sender, EventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
