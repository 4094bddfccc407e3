/*
 * Backs a WPF incident list view by building a filtered, sorted, paged request from the search
 * properties and fetching one page of incidents through the data-access layer. It exposes that
 * page with paging-button visibility and a busy flag for binding. Changing any search property
 * resets to page one and reloads, while the page commands move the shared page counter and reload.
 * Every command acts on CurrentSelectedIncident: delete confirms and removes the row on success,
 * and export posts the incident's camera sequences to the export workspace and then writes an
 * activity-log entry. Open and report only raise UserActionExecuted for the host to handle.
 */
#region

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Incident;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentSequence;
using VideoOS.IM.Common.GlobalDefinitions;
using VideoOS.IM.Common.GlobalDefinitions.Enums.Filtering;
using VideoOS.IM.Common.GlobalDefinitions.Enums.Sorting;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Common.GlobalDefinitions.Localization;
using VideoOS.IM.Common.GlobalDefinitions.Telemetry;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using static VideoOS.IM.Common.GlobalDefinitions.Utilities.Constants;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Interfaces.Common;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.SmartClient.Enums;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
#endregion

namespace VideoOS.IM.Plugin.WPFControls.SmartClient
{
    /// <summary>
    /// CurrentSelectedIncident is the one piece of selection state that the delete, export, open
    /// and report commands and their can-execute checks all read.
    /// </summary>
    public class ViewIncidentManagerContents_WPFControl_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Resolved once in the constructor from the selector delegate; every fetch, delete and
        /// activity-log write goes through this instance.
        /// </summary>
        private readonly ADtoDAL _dtoDal;
        /// <summary>
        /// Holds at most one column-to-direction entry because Sort clears it before adding. The
        /// same instance is passed as Orders in each request, so a Sort call takes effect on the
        /// next load.
        /// </summary>
        private readonly Dictionary<string, string> _ordersBy;
        /// <summary>
        /// The built-in export workspace found by its object id at construction, or null when the
        /// client has none; export visibility and navigation both use it.
        /// </summary>
        private readonly Item _exportWorkspace;
        /// <summary>
        /// One-based page number sent with each request; searches reset it to 1 and the page
        /// commands step it by one.
        /// </summary>
        private int _currentPage = 1;
        private DtoIncident _currentSelectedIncident;
        /// <summary>
        /// Replaced with a fresh object on every load by SetDtoPagingRequest.
        /// </summary>
        private DtoPaging _dtoPagingRequest = new DtoPaging();

        private string _searchIncidentDescription = string.Empty;
        private string _searchIncidentId = string.Empty;
        private DateTime? _searchIncidentStartDate;
        private DateTime? _searchIncidentEndDate;
        /// <summary>
        /// Paging data returned by the last fetch; the previous and next visibility flags are
        /// derived from it.
        /// </summary>
        private DtoPaging _dtoPagingResponse = new DtoPaging();
        private bool _isPreviousPageVisible;
        private bool _isNextPageVisible;
        private bool _searchInProgress;
        private string _backgroundText;

        /// <summary>
        /// Initialized with an empty delegate so NotifyUserActionExecuted can call Invoke without a
        /// null check when nothing has subscribed.
        /// </summary>
        public event EventHandler<UserActionEventArguments<DtoIncident, IncidentContentActionId>> UserActionExecuted =
            delegate { };

        public ViewIncidentManagerContents_WPFControl_ViewModel(EListDialogPurpose dialogPurpose = EListDialogPurpose.ListPurpose)
        {
            _dtoDal = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();
            _ordersBy = new Dictionary<string, string>();
            _exportWorkspace = ClientControl.Instance.GetWorkSpaceItems()
                                            .FirstOrDefault(item => item.FQID.ObjectId == ClientControl.ExportBuildInWorkSpaceId);

            // The right panel is shown only when the control is used for listing; any other dialog
            // purpose hides it.
            IsRightPanelVisible = dialogPurpose == EListDialogPurpose.ListPurpose;
            IsExportVisible = _exportWorkspace != null && _exportWorkspace.Enabled;
            // Delete visibility is decided once from this permission check and never re-evaluated
            // for the lifetime of the view model.
            IsDeleteVisible = GlobalFunctionsWPFControls.CheckPermission("743C1A10-C864-4F9F-8A56-57F31E42D1DB",
                "GENERIC_WRITE");

            // Load and Refresh both run the same load with the current page, filters and sort
            // order. Export, report and delete pass can-execute predicates that read the current
            // selection.
            LoadIncidentsCommand = new AsyncDelegateCommand(_ => LoadIncidentsAsync());
            PreviousPageCommand = new AsyncDelegateCommand(_ => OnPreviousPageAsync());
            NextPageCommand = new AsyncDelegateCommand(_ => OnNextPageAsync());
            ExportSelectedIncidentCommand = new AsyncDelegateCommand(_ => SendToExportAsync(), CanSendToExport);
            RefreshIncidentsCommand = new AsyncDelegateCommand(_ => LoadIncidentsAsync());
            OpenSelectedIncidentCommand = new DelegateCommand(OpenSelectedIncident);
            ShowIncidentReportCommand = new DelegateCommand(ShowIncidentReport, CanShowIncidentReport);
            DeleteSelectedIncidentCommand = new AsyncDelegateCommand(_ => DeleteIncidentAsync(), CanDeleteIncident);
        }

        public DtoIncident CurrentSelectedIncident
        {
            get => _currentSelectedIncident;
            set
            {
                // Notifies only when a different reference is assigned, so re-selecting the same
                // incident raises nothing.
                if (_currentSelectedIncident != value)
                {
                    _currentSelectedIncident = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string SearchIncidentDescription
        {
            get => _searchIncidentDescription;
            set
            {
                // The search setters raise no PropertyChanged. Each distinct value resets to page
                // 1 and starts a reload, and the setter returns before that load finishes.
                if (_searchIncidentDescription != value)
                {
                    _searchIncidentDescription = value;
                    ResetPagingAndLoadIncidentsAsync();
                }
            }
        }

        public string SearchIncidentId
        {
            get => _searchIncidentId;
            set
            {
                if (_searchIncidentId != value)
                {
                    _searchIncidentId = value;
                    ResetPagingAndLoadIncidentsAsync();
                }
            }
        }

        public DateTime? SearchIncidentStartDate
        {
            get => _searchIncidentStartDate;
            set
            {
                if (_searchIncidentStartDate != value)
                {
                    _searchIncidentStartDate = value;
                    ResetPagingAndLoadIncidentsAsync();
                }
            }
        }

        public DateTime? SearchIncidentEndDate
        {
            get => _searchIncidentEndDate;
            set
            {
                if (_searchIncidentEndDate != value)
                {
                    _searchIncidentEndDate = value;
                    ResetPagingAndLoadIncidentsAsync();
                }
            }
        }

        public DtoPaging DtoPagingResponse
        {
            get => _dtoPagingResponse;
            set
            {
                // No equality check here, so every assignment, including one from each load,
                // raises PropertyChanged.
                _dtoPagingResponse = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsPreviousPageVisible
        {
            get => _isPreviousPageVisible;
            set
            {
                if (_isPreviousPageVisible != value)
                {
                    _isPreviousPageVisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsNextPageVisible
        {
            get => _isNextPageVisible;
            set
            {
                if (_isNextPageVisible != value)
                {
                    _isNextPageVisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool SearchInProgress
        {
            get => _searchInProgress;
            set
            {
                if (_searchInProgress != value)
                {
                    // True from the start of a load or delete until its finally block runs, even
                    // when the call throws.
                    _searchInProgress = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string BackgroundText
        {
            get => _backgroundText;
            set
            {
                // Set to the loading text while busy and to the empty-result text afterward,
                // whether or not rows came back.
                if (_backgroundText != value)
                {
                    _backgroundText = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Cleared and refilled in place by each load, so bindings keep the same collection
        /// instance.
        /// </summary>
        public ObservableCollection<DtoIncident> IncidentObservableList { get; } = new ObservableCollection<DtoIncident>();

        public bool IsRightPanelVisible { get; }

        public bool IsExportVisible { get; }

        public bool IsDeleteVisible { get; }

        public ICommand PreviousPageCommand { get; }

        public ICommand NextPageCommand { get; }

        public ICommand LoadIncidentsCommand { get; }

        public ICommand ShowIncidentReportCommand { get; }

        public ICommand ExportSelectedIncidentCommand { get; }

        public ICommand RefreshIncidentsCommand { get; }

        public ICommand OpenSelectedIncidentCommand { get; }

        public ICommand DeleteSelectedIncidentCommand { get; }

        /// <summary>
        /// The finally block restores the idle text and busy flag even if the fetch throws; the
        /// exception still reaches the caller. A null response or null Value falls back to empty
        /// paging and an empty list, which hides both page buttons.
        /// </summary>
        public async Task LoadIncidentsAsync()
        {
            BackgroundText = Strings.LoadingIncidentProjects;
            SearchInProgress = true;
            try
            {
                SetDtoPagingRequest();
                // Builds the request first, so the current filters, sort and page number are
                // captured before the await.
                var serviceResponse = await _dtoDal.GetIncidentDAL().GetListAsync(_dtoPagingRequest);
                DtoPagingResponse = serviceResponse?.PagingObject ?? new DtoPaging();
                var incidents = serviceResponse?.Value?.ToList() ?? new List<DtoIncident>();
                // Visibility is computed from the response just assigned to DtoPagingResponse,
                // before the rows are replaced.
                UpdatePagingVisibility();
                RepopulateIncidentObservableList(incidents);
            }
            finally
            {
                BackgroundText = Strings.IncidentProjectsSearchResultEmpty;
                SearchInProgress = false;
            }
        }

        public async Task<DtoIncidentResponse> DeleteCurrentSelectedIncidentAsync()
        {
            BackgroundText = Strings.LoadingIncidentProjects;
            SearchInProgress = true;
            try
            {
                // Captured before the await so the row removed is the one that was deleted, even
                // if the selection changes meanwhile.
                var incidentToBeRemoved = CurrentSelectedIncident;
                var deleteResult = await _dtoDal.GetIncidentDAL().DeleteAsync(CurrentSelectedIncident.Id);

                // Only a non-null, successful response removes the row locally; no reload follows,
                // so paging counts keep their earlier values.
                if (deleteResult != null && deleteResult.Success)
                {
                    IncidentObservableList.Remove(incidentToBeRemoved);
                }

                // Returned unchanged so DeleteIncidentAsync can show the server's message and
                // caption on failure.
                return deleteResult;
            }
            finally
            {
                BackgroundText = Strings.IncidentProjectsSearchResultEmpty;
                SearchInProgress = false;
            }
        }

        /// <summary>
        /// Replaces any previous order with this single column and direction; it triggers no load
        /// by itself.
        /// </summary>
        public void Sort(string columnName, ESortTypes eSortType)
        {
            _ordersBy.Clear();
            _ordersBy.Add(columnName, eSortType.ToString());
        }

        public async Task ResetPagingAndLoadIncidentsAsync()
        {
            _currentPage = 1;
            await LoadIncidentsAsync();
        }

        /// <summary>
        /// Order matters: sequences are posted to export first, then the export workspace is shown,
        /// and the activity-log entry is written last. Navigation and the log entry happen even
        /// when no sequence was valid.
        /// </summary>
        private async Task SendToExportAsync()
        {
            ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.SendIncidentToExport);

            await AddIncidentSequencesToExportAsync();
            NavigateToExportWorkspace();

            // The description stored in the log is a JSON-serialized localizable wrapper holding
            // the translation key, not display text.
            var description = JsonConvert.SerializeObject(new LocalizableDescriptionWrapper(
                Translations.TranslationPrefix + "ActivityLog_Incident_SentToExport"));

            // The creator and modifier fields are copied from the incident itself. Each timestamp
            // takes its own DateTime.UtcNow reading.
            await _dtoDal.IncidentActivityLogDALService.CreateAsync(new DtoIncidentActivityLog
            {
                Description = description,
                JsonNewValues = "{}",
                JsonOldValues = "{}",
                EntityId = $"Id: {CurrentSelectedIncident.Id}",
                EntityType = CurrentSelectedIncident.GetType().ToString(),
                TimeCreated = DateTime.UtcNow,
                TimeModified = DateTime.UtcNow,
                TimeOfActivityLog = DateTime.UtcNow,
                IncidentId = CurrentSelectedIncident.Id,
                SystemString = "{open-view-action}, {for-operators}",
                Incident = CurrentSelectedIncident,
                CreatedUserId = CurrentSelectedIncident.CreatedUserId,
                CreatedUserName = CurrentSelectedIncident.CreatedUserName,
                ModifiedUserId = CurrentSelectedIncident.ModifiedUserId,
                ModifiedUserName = CurrentSelectedIncident.ModifiedUserName,
            });
        }

        private bool CanSendToExport(object obj)
        {
            // A null selection counts as zero sequences, so the export command is enabled only for
            // a selected incident reporting at least one.
            var sequencesCount = CurrentSelectedIncident?.SequencesCount ?? 0;

            return sequencesCount > 0;
        }

        private async Task AddIncidentSequencesToExportAsync()
        {
            // A null response or null Value becomes an empty sequence list, which ends the method
            // without posting anything.
            var dtoIncidentSequences = (await GetDtoIncidentSequenceListResponseAsync())?.Value ?? Enumerable.Empty<DtoIncidentSequence>();
            var itemsToExport = new List<(FQID cameraFqid, TimeInterval clipInterval)>();

            foreach (var s in dtoIncidentSequences)
            {
                // A sequence needs a non-empty camera id and both start and end times; any that
                // lacks one is logged and skipped.
                if (s.CameraId == Guid.Empty || !s.StartTime.HasValue || !s.EndTime.HasValue)
                {
                    EnvironmentManager.Instance.Log(true, nameof(AddIncidentSequencesToExportAsync), $"Invalid sequence with Id={s.Id} cannot be exported");
                    continue;
                }

                // The camera must also exist in the current configuration, otherwise the sequence
                // is logged and skipped.
                var cameraItem = VideoOS.Platform.Configuration.Instance.GetItem(s.CameraId, Kind.Camera);
                if (cameraItem == null)
                {
                    EnvironmentManager.Instance.Log(true, nameof(AddIncidentSequencesToExportAsync), $"Camera with Id={s.CameraId} not found in configuration");
                    continue;
                }

                // Sequence times are treated as local and converted to UTC before building the
                // clip interval.
                itemsToExport.Add(new ValueTuple<FQID, TimeInterval>(cameraItem.FQID, new TimeInterval(s.StartTime.Value.ConvertLocalToUtcTime(), s.EndTime.Value.ConvertLocalToUtcTime())));
            }

            // With no exportable clip, no add-to-export message is posted.
            if (!itemsToExport.Any())
            {
                return;
            }

            // Confirmation toasts are turned off for the added items.
            var addToExportCommandData = new AddToExportCommandData
            {
                ItemsToExport = itemsToExport,
                ShowConfirmationToasts = false
            };

            var message = new Message(MessageId.SmartClient.AddToExportCommand, addToExportCommandData);
            EnvironmentManager.Instance.PostMessage(message);
        }

        private async Task<DtoIncidentSequenceListResponse> GetDtoIncidentSequenceListResponseAsync()
        {
            // Requests the sequences whose IncidentId equals the selected incident's id; with no
            // selection the filter value is null.
            var dtoPaging = new DtoPaging
            {
                Filters = new Dictionary<string, string>
                {
                    { nameof(DtoIncidentSequence.IncidentId), CurrentSelectedIncident?.Id.ToString() }
                },
                FiltersType = new Dictionary<string, string>
                {
                    { nameof(DtoIncidentSequence.IncidentId), EFilterTypes.eq.ToString() }
                }
            };

            var serviceResponse = await _dtoDal.GetIncidentSequenceDAL().GetListAsync(dtoPaging);

            return serviceResponse;
        }

        private void NavigateToExportWorkspace()
        {
            // Posts a show-workspace message carrying the export workspace FQID captured in the
            // constructor.
            var workspaceMessage = new Message(MessageId.SmartClient.ShowWorkSpaceCommand, _exportWorkspace.FQID);
            EnvironmentManager.Instance.PostMessage(workspaceMessage);
        }

        /// <summary>
        /// Each non-empty criterion adds the same key to both dictionaries, pairing a value with
        /// its comparison. For example, only description "fire" yields Filters {Description:
        /// "fire"} and FiltersType {Description: "co"}.
        /// </summary>
        private void SetFilters(IDictionary<string, string> filters, IDictionary<string, string> filtersType)
        {
            if (SearchIncidentStartDate.HasValue)
            {
                // Dates are converted from local to UTC and formatted with the invariant culture,
                // so the request text does not depend on the user's locale. Start uses gtoe and
                // End uses ltoe.
                filters.Add(EDtoAttributeNames.Start.ToString(),
                    SearchIncidentStartDate.Value.ConvertLocalToUtcTime().ToString(CultureInfo.InvariantCulture));
                filtersType.Add(EDtoAttributeNames.Start.ToString(), EFilterTypes.gtoe.ToString());
            }

            if (SearchIncidentEndDate.HasValue)
            {
                filters.Add(EDtoAttributeNames.End.ToString(),
                    SearchIncidentEndDate.Value.ConvertLocalToUtcTime().ToString(CultureInfo.InvariantCulture));
                filtersType.Add(EDtoAttributeNames.End.ToString(), EFilterTypes.ltoe.ToString());
            }

            if (!string.IsNullOrEmpty(SearchIncidentDescription))
            {
                filters.Add(EDtoAttributeNames.Description.ToString(), SearchIncidentDescription);
                filtersType.Add(EDtoAttributeNames.Description.ToString(), EFilterTypes.co.ToString());
            }

            if (!string.IsNullOrEmpty(SearchIncidentId))
            {
                filters.Add(EDtoAttributeNames.Id.ToString(), SearchIncidentId);
                filtersType.Add(EDtoAttributeNames.Id.ToString(), EFilterTypes.co.ToString());
            }
        }

        private void SetDtoPagingRequest()
        {
            var filters = new Dictionary<string, string>();
            var filtersType = new Dictionary<string, string>();

            SetFilters(filters, filtersType);

            // Each request asks for 100 incidents per page and reuses the shared sort dictionary.
            _dtoPagingRequest = new DtoPaging
            {
                CountPerPage = 100,
                Page = _currentPage,
                Filters = filters,
                FiltersType = filtersType,
                Orders = _ordersBy
            };
        }

        private async Task OnPreviousPageAsync()
        {
            // Steps the shared page counter back one and reloads that page with the current
            // filters.
            _currentPage--;
            await LoadIncidentsAsync();
        }

        private async Task OnNextPageAsync()
        {
            // Steps the shared page counter forward one and reloads that page.
            _currentPage++;
            await LoadIncidentsAsync();
        }

        private void UpdatePagingVisibility()
        {
            SetIsPreviousPageVisible();
            SetIsNextPageVisible();
        }

        /// <summary>
        /// An empty result hides the button, and so do page 0 and page 1. For example, with
        /// TotalCount 250 on Page 3, previous is visible; on Page 1 it is hidden.
        /// </summary>
        private void SetIsPreviousPageVisible()
        {
            if(DtoPagingResponse.TotalCount == 0)
            {
                IsPreviousPageVisible = false;
                return;
            }
            if (DtoPagingResponse.Page == 0 || DtoPagingResponse.Page == 1)
            {
                IsPreviousPageVisible = false;
                return;
            }
            IsPreviousPageVisible = true;
        }

        private void SetIsNextPageVisible()
        {
            if (DtoPagingResponse.TotalCount == 0)
            {
                IsNextPageVisible = false;
                return;
            }
            // Hidden only on the last page. For example, with Page 1 of TotalPages 3 next is
            // visible, and with Page 3 of 3 it is hidden. Page 0 with results leaves it visible.
            if (DtoPagingResponse.Page != 0 && DtoPagingResponse.Page == DtoPagingResponse.TotalPages)
            {
                IsNextPageVisible = false;
                return;
            }
            IsNextPageVisible = true;
        }

        private async Task DeleteIncidentAsync()
        {
            // The remove action is raised before confirmation, so subscribers see it even when
            // nothing is selected or the user answers No.
            NotifyUserActionExecuted(this, CurrentSelectedIncident, IncidentContentActionId.IncidentRemove);

            // The confirmation dialog defaults to No; the delete runs only when a selection exists
            // and Yes is chosen.
            if (CurrentSelectedIncident != null &&
                MessageBox.Show(Strings.DeleteIncidentProjectConfirmation, Strings.DeleteIncidentProject,
                    MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                var response = await DeleteCurrentSelectedIncidentAsync();

                if (response == null || !response.Success)
                {
                    // Falls back to the generic message when the response or its message is null.
                    GlobalFunctionsWPFControls.ShowErrorMessage(response?.Message ?? Strings.CannotPerformThisAction,
                        response?.Caption);
                }

                // Telemetry is tracked for every confirmed attempt, whether it succeeded or
                // failed.
                ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.DeleteIncident);
            }
        }

        private bool CanDeleteIncident(object arg)
        {
            return CurrentSelectedIncident != null;
        }

        private void OpenSelectedIncident(object obj)
        {
            // Opening only raises the event with the current selection; the subscriber decides
            // what to show.
            NotifyUserActionExecuted(this, CurrentSelectedIncident, IncidentContentActionId.SelectIncident);
        }

        private void ShowIncidentReport(object obj)
        {
            // Telemetry is tracked before the report action is raised.
            ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.CreateIncidentReport);
            NotifyUserActionExecuted(this, CurrentSelectedIncident, IncidentContentActionId.IncidentReport);
        }

        private bool CanShowIncidentReport(object arg)
        {
            return CurrentSelectedIncident != null;
        }

        private void RepopulateIncidentObservableList(List<DtoIncident> incidents)
        {
            // Clears the list and then adds rows one at a time, so each change raises its own
            // collection notification.
            IncidentObservableList.Clear();

            foreach (var incident in incidents)
            {
                IncidentObservableList.Add(incident);
            }
        }


        private void NotifyUserActionExecuted(object inControlSender,
            DtoIncident inSelectedIncident,
            IncidentContentActionId inActionId)
        {
            // The event sender is always this view model, and the arguments carry the
            // caller-supplied sender, the incident and the action id.
            UserActionExecuted.Invoke(this,
                new UserActionEventArguments<DtoIncident, IncidentContentActionId>(inControlSender, inSelectedIncident,
                    inActionId));
        }

        #region Inotifypropertychanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters pass no argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
