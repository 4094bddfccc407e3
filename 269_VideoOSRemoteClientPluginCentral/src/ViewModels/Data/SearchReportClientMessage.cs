/*
 * Drives a message-bar entry that tracks one report being created. The constructor sets it up as a
 * high-priority, closable task whose button cancels the work. The report producer then calls
 * UpdateStates with progress values, or SetErrorState if creation fails. Once the token is
 * cancelled or an error is recorded, both methods do nothing. A button click cancels the work
 * while progress is below 100; after that it opens a details dialog.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.DrarivelComponents.Report.UI;
using VideoOS.DrarivelComponents.Report;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

/// <summary>
/// A message shown in the message bar while the report is being created. It shows
/// the progress of the report creation and allows the user to cancel the report creation.
/// </summary>
public class SearchReportClientMessage : ClientMessage, ISearchReportClientMessage
{
    private ISearchReportData _searchReportData;
    private readonly string _destination;
    /// <summary>
    /// Supplied by the caller. Cancelling it from the button also makes UpdateStates and
    /// SetErrorState ignore any later calls.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource;
    private bool _errorsFound;
    private IEnumerable<string> _errorMessages;

    public SearchReportClientMessage(ISearchReportData searchReportData, string destination, CancellationTokenSource tokenSource) : base(searchReportData.ReportId)
    {
        _searchReportData = searchReportData;
        _destination = destination;
        _cancellationTokenSource = tokenSource;
        MessageType = MessageType.Task;
        Priority = ClientMessagePriority.High;
        IsClosable = true;
        ButtonText = Strings.SearchResultActionCreateReportMessageBarButtonCancel;
        ProgressText = Strings.SearchResultActionCreateReportMessageBarCreatingReport;
        ShowProgress = true;
        Text = string.Format(CultureInfo.CurrentCulture, Strings.SearchResultActionCreateReportMessageBarTitle, _searchReportData.ReportPrintTime);
        OnButtonClicked += MessageButtonClicked;
    }

    private void MessageButtonClicked(object sender, System.EventArgs e)
    {
        // Any progress other than 100 counts as a running report, so the click cancels it.
        // Progress is then forced to 100 and the button text is cleared.
        if (Progress != 100)
        {
            _cancellationTokenSource.Cancel();
            ProgressText = Strings.SearchResultActionCreateReportMessageBarCancelled;
            ButtonText = string.Empty;
            Progress = 100;
            return;
        }

        DetailsDialogModel dialogModel;
        string fileName = _searchReportData.ReportFileName;
        // Only SetErrorState sets this flag. Without an error, the dialog shows the destination
        // folder and file name with an open button.
        if (!_errorsFound)
        {
            dialogModel = new DetailsDialogModel
            {
                ShowReportLocation = true,
                ReportLocationPath = _destination,
                ReportFileName = fileName,
                ShowOpenButton = true,
                StatusText = Strings.SearchResultActionCreateReportMessageBarCompleted
            };
        }
        else
        {
            dialogModel = new DetailsDialogModel
            {
                ShowErrorMessages = true,
                ErrorMessages = _errorMessages,
                StatusText = Strings.SearchResultActionCreateReportMessageBarFailed
            };
        }

        DetailsDialog dialog = new() { DataContext = dialogModel };
        // The main window owns the dialog, so the modal dialog stays attached to it. ShowDialog
        // blocks until the dialog closes.
        dialog.Owner = System.Windows.Application.Current.MainWindow;
        dialog.ShowDialog();
    }

    public void SetErrorState(IEnumerable<string> errorMessages)
    {
        // Only the first error is kept. A second call, or any call after cancelling, leaves the
        // message unchanged.
        if (!_cancellationTokenSource.Token.IsCancellationRequested && !_errorsFound)
        {
            _errorMessages = errorMessages;
            _errorsFound = true;
            Progress = 100;
            ButtonText = Strings.SearchResultActionCreateReportMessageBarButtonDetails;
            ProgressText = Strings.SearchResultActionCreateReportMessageBarFailed;
            TaskState = ClientMessageTaskState.Failed;
        }
    }

    public void UpdateStates(int progress)
    {
        if (!_cancellationTokenSource.Token.IsCancellationRequested && !_errorsFound)
        {
            Progress = progress;
            // Reaching exactly 100 switches the bar to its completed look. After that, a click
            // opens the details dialog instead of cancelling.
            if (progress == 100)
            {
                ButtonText = Strings.SearchResultActionCreateReportMessageBarButtonDetails;
                ProgressText = Strings.SearchResultActionCreateReportMessageBarCompleted;
                ShowProgress = false;
                MessageType = MessageType.Warning;
            }
        }
    }
}
