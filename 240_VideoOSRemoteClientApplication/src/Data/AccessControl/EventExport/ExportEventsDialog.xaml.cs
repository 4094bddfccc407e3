/*
 * Code-behind of the export dialog: DoShowDialog starts an event-count estimate on the view model,
 * shows the dialog modally and, on confirmation, packs the view model's choices and the given
 * search parameters into ExportSettings. The button handlers set DialogResult, which ends
 * ShowDialog; the export button first persists the user data and, above a fixed event count, asks
 * for confirmation. The view model is the DataContext and supplies every user-chosen value
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport.Resources;
using VideoOS.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Interaction logic for ExportEventsDialog.xaml
    /// </summary>
    public partial class ExportEventsDialog
    {
        private ExportEventDialogViewModel _viewModel;
        /// <summary>
        /// Only counts strictly above this trigger the prompt; exactly 100000 exports without
        /// asking.
        /// </summary>
        private const int _eventCountWarningLimit = 100000;

        /// <summary>
        /// Displays the ExportEventsDialog
        /// </summary>
        internal ExportSettings DoShowDialog(SearchGroup searchGroup, 
                                             SearchOrders searchOrders,
                                             IEnumerable<Guid> systems,
                                             ExportSearchFilterDisplayData filterDisplayData,
                                             VideoOS.Common.SharedComponent.Options.OptionAccessReportFormat format,
                                             bool showDowntimes)
        {
            // Without filter display data the dialog is never shown and null is returned, the same
            // as a cancel.
            if (filterDisplayData != null)
            {
                VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(this);
                // Requested before ShowDialog; EventCount is later read both by the export check
                // and for the returned settings.
                _viewModel.GetEstimatedEventCount(searchGroup, searchOrders, systems);

                if (ShowDialog() == true)
                {
                    // The image column count is fixed at 3 here, whatever the page format.
                    return new ExportSettings
                    {
                        FileName = _viewModel.Name,
                        DestinationFile = _viewModel.FullPath,
                        IncludeSnapshots = _viewModel.IncludeSnapshots,
                        SearchGroup = searchGroup,
                        SearchOrders = searchOrders,
                        Systems = systems,
                        FilterDisplayData = filterDisplayData,
                        EstimatedEventCount = _viewModel.EventCount,
                        PageFormat = format,
                        ImageColumnCount = 3,
                        Comment = _viewModel.Comment,
                        DestinationFolder = _viewModel.Destination,
                        ShowDowntimes = showDowntimes
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// C-tor
        /// </summary>
        /// <param name="viewModel"></param>
        public ExportEventsDialog(ExportEventDialogViewModel viewModel)
        {
            _viewModel = viewModel;
            // Set before InitializeComponent so the XAML bindings resolve against the view model.
            DataContext = _viewModel;

            InitializeComponent();
        }

        private void _selectDestinationButton_OnClick(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = true;
            folderBrowserDialog.Description = Strings.ExportFolderDescription;
            // Opens at the current destination, which changes only when the user presses OK.
            folderBrowserDialog.SelectedPath = _viewModel.Destination;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _viewModel.Destination = folderBrowserDialog.SelectedPath;
            }
        }

        private void _exportButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Persisted before the count check, so the chosen destination is saved even if the
            // large export is then declined.
            _viewModel.PersistUserData();

            // Example: an estimate of 150000 prompts with No as the default; answering No closes
            // as a cancel, so DoShowDialog returns null.
            if (_viewModel.EventCount > _eventCountWarningLimit)
            {
                // Ask user if sure to proceed
                var res = Utils.ShowMessageYesNoButtons(Strings.ExportEventCountWarningCaption,
                                                        Strings.ExportEventCountWarning,
                                                        System.Windows.Forms.MessageBoxIcon.Exclamation,
                                                        System.Windows.Forms.MessageBoxDefaultButton.Button2,
                                                        null);
                if (res == System.Windows.Forms.DialogResult.Yes)
                {
                    DialogResult = true;
                    Close();
                }
                else
                {
                    DialogResult = false;
                    Close();
                }
            }
            else
            {
                DialogResult = true;
                Close();
            }
        }

        private void _cancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
