/*
 * Runs a dialog that lists evidence locks. Filter, sort and page settings held here are turned
 * into UTC time bounds, a user list, a device list and a sort option, then passed to an
 * EvidenceLockSearcher. Its results come back through SearchCompleted and are added to
 * SearchResult on the UI thread. Each setter or handler that changes a filter calls
 * InvalidateSearch, which only marks the search stale and queues Search on the dispatcher, so a
 * burst of changes ends in one query; the stored query id drops results from a query that has been
 * replaced. The selection enables the action commands, and each action (edit, remove protection,
 * playback, export) checks per-device rights from the server configuration before handing off to
 * the evidence lock manager, export manager or messaging.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Telemetry;
using VideoOS.RemoteClient.Application.Components;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.SelectIntervalComboBoxControl;
using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using VideoOS.Utilities.Validation;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    public class EvidenceLockDialogViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Owner window for every message box and for the edit and delete dialogs started from
        /// here.
        /// </summary>
        [NotNull]
        private readonly EvidenceLockDialog _window;
        /// <summary>
        /// Used to queue Search, to marshal searcher results back to the UI thread, and to reset
        /// SelectedDeviceOption after each pick.
        /// </summary>
        [NotNull]
        private readonly Dispatcher _uiDispatcher;
        [NotNull]
        private readonly IWorkroom _workroom;
        [NotNull]
        private readonly IEvidenceLockManager _evidenceLockManager;
        [NotNull]
        private readonly IServerConfigurationFactory _serverConfigurationFactory;
        /// <summary>
        /// May be null. When it is present, its selected zone replaces TimeZone and its
        /// TimeZoneChanged event recomputes every relative interval.
        /// </summary>
        private readonly ITimeZoneManager _timeZoneManager;

        /// <summary>
        /// Created once in the constructor. Each call to its Search returns an id, and the matching
        /// result later arrives through SearchCompleted.
        /// </summary>
        private EvidenceLockSearcher _evidenceLockSearcher;
        /// <summary>
        /// Id of the query whose results are still awaited. It goes back to Guid.Empty once those
        /// results arrive, so a second or late completion with the same id is ignored.
        /// </summary>
        private Guid _currentSearchId = Guid.Empty;
        private bool _searchErrorOccurred;

        /// <summary>
        /// Column key mapped to a SortOrderOption in Search. Keys Search does not know leave the
        /// recording-created order in place.
        /// </summary>
        private string _sortTarget;
        private ListSortDirection _sortDirection;
        
        /// <summary>
        /// The option instances are compared by reference in the interval handlers, so each combo
        /// box must be given these exact objects.
        /// </summary>
        private SelectIntervalOption _lockTodaySelectIntervalOption = new(Strings.LockTodaySelectIntervalOption, false);
        private SelectIntervalOption _lockYesterdaySelectIntervalOption = new(Strings.LockYesterdaySelectIntervalOption, false);
        private SelectIntervalOption _lockLast7DaysSelectIntervalOption = new(Strings.LockLast7DaysSelectIntervalOption, false);
        private SelectIntervalOption _lockAllSelectIntervalOption = new(Strings.LockAllSelectIntervalOption, false);
        private SelectIntervalOption _lockCustomSelectIntervalOption = new(Strings.LockCustomSelectIntervalOption, isCustom: true);
        private SelectIntervalOption _creationTodaySelectIntervalOption = new(Strings.CreationTodaySelectIntervalOption, false);
        private SelectIntervalOption _creationYesterdaySelectIntervalOption = new(Strings.CreationYesterdaySelectIntervalOption, false);
        private SelectIntervalOption _creationLast7DaysSelectIntervalOption = new(Strings.CreationLast7DaysSelectIntervalOption, false);
        private SelectIntervalOption _creationAllSelectIntervalOption = new(Strings.CreationAllSelectIntervalOption, false);
        private SelectIntervalOption _creationCustomSelectIntervalOption = new(Strings.CreationCustomSelectIntervalOption, isCustom: true);
        private SelectIntervalOption _expireTodaySelectIntervalOption = new(Strings.ExpireTodaySelectIntervalOption, false);
        private SelectIntervalOption _expireTomorrowSelectIntervalOption = new(Strings.ExpireTomorrowSelectIntervalOption, false);
        private SelectIntervalOption _expireNext7DaysSelectIntervalOption = new(Strings.ExpireNext7DaysSelectIntervalOption, false);
        private SelectIntervalOption _expireAllSelectIntervalOption = new(Strings.ExpireAllSelectIntervalOption, false);
        private SelectIntervalOption _expireCustomSelectIntervalOption = new(Strings.ExpireCustomSelectIntervalOption, isCustom: true);

        /// <summary>
        /// Length limit passed to SetEffectiveInterval on every interval combo box model.
        /// </summary>
        private const int MaxFilterCustomStringSize = 35;
        private string _userAllComboBoxItem = Strings.UserAllComboBoxItem;
        private string _userMeComboBoxItem = Strings.UserMeComboBoxItem;
        private string _deviceAllComboBoxItem = Strings.DeviceAllComboBoxItem;
        private string _deviceSelectComboBoxItem = Strings.DeviceSelectComboBoxItem;
        /// <summary>
        /// An empty list here means no device filter: the SearchDevices setter then shows the "All"
        /// text.
        /// </summary>
        private List<Camera> _searchDevices = new();

        /// <summary>
        /// False from the moment a search is invalidated until a queued Search starts. Later queued
        /// Search calls see true and return, which merges repeated invalidations into one query.
        /// </summary>
        private bool _isSearchValid;
        /// <summary>
        /// Page index sent to the searcher together with PageSize. It is reset to 0 by every filter
        /// change and moved by one by the page commands.
        /// </summary>
        private int _page;
        
        private string _searchText;
        /// <summary>
        /// The six bounds below are kept in UTC because the interval handlers convert local days
        /// with TimeZoneInfo.ConvertTimeToUtc or ToUniversalTime before storing them. The "All"
        /// options instead use DateTime.MinValue and MaxValue.
        /// </summary>
        private DateTime _searchLockFromDateTime;
        private DateTime _searchLockToDateTime;
        private DateTime _searchCreationFromDateTime;
        private DateTime _searchCreationToDateTime;
        private DateTime _searchExpireFromDateTime;
        private DateTime _searchExpireToDateTime;

        private string _searchDevicesText;
        private string _searchDevicesToolTipText;

        private string _selectedUserOption;
        private string _selectedDeviceOption;
        /// <summary>
        /// Set from the view's selection. Its setter decides which commands are enabled and what
        /// SelectedProtectionSize holds.
        /// </summary>
        private List<MarkedDataViewModel> _selectedMarkedDataViewModels;

        /// <summary>
        /// Filter description sent with the previous search. It stays null until the first search,
        /// so that search raises no "filter changed" event.
        /// </summary>
        private Dictionary<string, string> _currentTelemetryProperties = null;
        /// <summary>
        /// Filter description being built for the next search. The interval handlers write their
        /// keys here between searches, and Search compares it with the previous one.
        /// </summary>
        private Dictionary<string, string> _newTelemetryProperties = new();

        /// <summary>
        /// Sum of RetentionSize over the current results, or -1 when any result reports -1.
        /// </summary>
        private long _totalProtectionSize;
        private long _selectedProtectionSize;

        /// <summary>
        /// Stays false until the end of the constructor, so InvalidateSearch calls triggered while
        /// the defaults are being set return at once.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Zone that defines "today", "yesterday" and the other relative intervals. It is the
        /// machine's local zone unless an ITimeZoneManager supplies one.
        /// </summary>
        private TimeZoneInfo _timeZone = TimeZoneInfo.Local;

        /// <summary>
        /// Guards Dispose(bool) so the event is detached only once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Checks the required dependencies, sets up the three interval combo boxes with their five
        /// options each, sets the user, device and sort defaults, and builds the commands. It then
        /// turns on _initialized and starts the first search for page 0.
        /// </summary>
        public EvidenceLockDialogViewModel(
            [NotNull] EvidenceLockDialog window,
            [NotNull] Dispatcher uiDispatcher,
            [NotNull] IWorkroom workroom,
            [NotNull] IEvidenceLockManager evidenceLockManager,
            [NotNull] IServerConfigurationFactory serverConfigurationFactory,
            [CanBeNull] ITimeZoneManager timeZoneManager)
        {
            // Every dependency except timeZoneManager is required. Only that one is allowed to be
            // null, and the code checks for null before each use of it.
            window.NullCheck(nameof(window));
            uiDispatcher.NullCheck(nameof(uiDispatcher));
            workroom.NullCheck(nameof(workroom));
            evidenceLockManager.NullCheck(nameof(evidenceLockManager));
            serverConfigurationFactory.NullCheck(nameof(serverConfigurationFactory));

            _window = window;
            _uiDispatcher = uiDispatcher;
            _workroom = workroom;
            _evidenceLockManager = evidenceLockManager;
            _serverConfigurationFactory = serverConfigurationFactory;
            _timeZoneManager = timeZoneManager;

            // Created once and only cleared and refilled afterwards, so a view bound to it keeps
            // the same collection.
            SearchResult = new ObservableCollection<MarkedDataViewModel>();

            _evidenceLockSearcher = new EvidenceLockSearcher();
            // Results can arrive on another thread. The handler marshals them to the UI thread
            // through _uiDispatcher.
            _evidenceLockSearcher.SearchCompleted += _evidenceLockSearcher_SearchCompleted;

            LockSelectIntervalComboBoxModel = new SelectIntervalComboBoxModel();
            LockSelectIntervalComboBoxModel.SelectedIntervalOptionIndexChanged += LockSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged;
            LockSelectIntervalComboBoxModel.SelectIntervalOptions = new List<SelectIntervalOption>
            {
                _lockTodaySelectIntervalOption,
                _lockYesterdaySelectIntervalOption,
                _lockLast7DaysSelectIntervalOption,
                _lockAllSelectIntervalOption,
                _lockCustomSelectIntervalOption
            };
            // Lock time starts unfiltered. The same default is used for creation and expiry below.
            LockSelectIntervalComboBoxModel.SelectedIntervalOption = _lockAllSelectIntervalOption;

            CreationSelectIntervalComboBoxModel = new SelectIntervalComboBoxModel();
            CreationSelectIntervalComboBoxModel.SelectedIntervalOptionIndexChanged += CreationSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged;
            CreationSelectIntervalComboBoxModel.SelectIntervalOptions = new List<SelectIntervalOption>
            {
                _creationTodaySelectIntervalOption,
                _creationYesterdaySelectIntervalOption,
                _creationLast7DaysSelectIntervalOption,
                _creationAllSelectIntervalOption,
                _creationCustomSelectIntervalOption
            };
            CreationSelectIntervalComboBoxModel.SelectedIntervalOption = _creationAllSelectIntervalOption;

            ExpireSelectIntervalComboBoxModel = new SelectIntervalComboBoxModel();
            ExpireSelectIntervalComboBoxModel.SelectedIntervalOptionIndexChanged += ExpireSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged;
            ExpireSelectIntervalComboBoxModel.SelectIntervalOptions = new List<SelectIntervalOption>
            {
                _expireTodaySelectIntervalOption,
                _expireTomorrowSelectIntervalOption,
                _expireNext7DaysSelectIntervalOption,
                _expireAllSelectIntervalOption,
                _expireCustomSelectIntervalOption
            };
            ExpireSelectIntervalComboBoxModel.SelectedIntervalOption = _expireAllSelectIntervalOption;

            UserOptions = new List<string> { _userAllComboBoxItem, _userMeComboBoxItem };
            // Defaults to the current user's locks. This setter calls InvalidateSearch, which
            // returns early here because _initialized is still false.
            SelectedUserOption = _userMeComboBoxItem;

            DeviceOptions = new List<string> { _deviceAllComboBoxItem, _deviceSelectComboBoxItem };
            // Null leaves the device combo box with no selection; the device filter text comes
            // from _searchDevicesText below.
            SelectedDeviceOption = null;

            // Default order is newest created first, matching the fallback sort option chosen in
            // Search.
            _sortTarget = "Created";
            _sortDirection = ListSortDirection.Descending;

            _searchDevicesText = _deviceAllComboBoxItem;
            
            // Page moves pass keepToDateTime true, so the creation bounds are not recomputed and
            // every page comes from the same time window.
            PrevPageCommand = new DelegateCommand(_ => { InvalidateSearch(Page - 1, true); });
            NextPageCommand = new DelegateCommand(_ => { InvalidateSearch(Page + 1, true); });

            DetailsCommand = new DelegateCommand(_ =>
            {
                // The edit button and the double click run the same details path and differ only
                // in the telemetry event name.
                ClientControl.Instance.TelemetryClient.TrackEvent("Evidence list Edit button pressed");
                ExecuteDetailsCommand();
            });
            // This and the three other action commands are disabled just below. Only the
            // SelectedMarkedDataViewModels setter turns them on again.
            UnprotectCommand = new DelegateCommand(_ => { ExecuteUnprotectCommand(); });
            PlaybackCommand = new DelegateCommand(_ => { ExecutePlaybackCommand(); });
            ExportCommand = new DelegateCommand(_ => { ExecuteExportCommand(); });
            EvidenceLockDoubleClickCommand = new DelegateCommand(_ =>
            {
                ClientControl.Instance.TelemetryClient.TrackEvent("Evidence list double click");
                ExecuteDetailsCommand();
            });

            ((DelegateCommand)DetailsCommand).Enabled = false;
            ((DelegateCommand)UnprotectCommand).Enabled = false;
            ((DelegateCommand)PlaybackCommand).Enabled = false;
            ((DelegateCommand)ExportCommand).Enabled = false;

            // The manager's zone is read before _initialized is set, so nothing is searched until
            // the explicit call at the end.
            if (_timeZoneManager != null)
            {
                TimeZone = _timeZoneManager.SelectedTimeZone;
                _timeZoneManager.TimeZoneChanged += TimeZoneManager_OnTimeZoneChanged;
            }

            // True here means no search is pending. InvalidateSearch sets it to false just before
            // queuing the first Search.
            _isSearchValid = true;
            _initialized = true;

            // First search: page 0, with creation bounds recomputed from the current clock.
            InvalidateSearch(0, false);
        }

        /// <summary>
        /// Re-queries the current page. Because keepToDateTime is false, a creation filter like
        /// "Today" is recomputed from the current time.
        /// </summary>
        public void Refresh()
        {
            InvalidateSearch(Page, false);
        }

        /// <summary>
        /// Exposed so the view can tell when the "select devices" entry was picked from
        /// DeviceOptions.
        /// </summary>
        public string DeviceSelectComboBoxItem => _deviceSelectComboBoxItem;
        
        public ICommand NextPageCommand { get; private set; }
        public ICommand PrevPageCommand { get; private set; }
        public ICommand DetailsCommand { get; private set; }
        public ICommand UnprotectCommand { get; private set; }
        public ICommand PlaybackCommand { get; private set; }

        public ICommand ExportCommand { get; private set; }
        public ICommand EvidenceLockDoubleClickCommand { get; private set; }

        /// <summary>
        /// Number of results requested for each page.
        /// </summary>
        public static int PageSize => 1000;

        public ObservableCollection<MarkedDataViewModel> SearchResult { get; }

        public SelectIntervalComboBoxModel LockSelectIntervalComboBoxModel { get; set;}
        public SelectIntervalComboBoxModel CreationSelectIntervalComboBoxModel { get; set; }

        public SelectIntervalComboBoxModel ExpireSelectIntervalComboBoxModel { get; set; }
        public List<string> UserOptions { get; set; }

        public List<string> DeviceOptions { get; set; }

        /// <summary>
        /// Edit, playback and export are enabled only for exactly one selected item. Unprotect is
        /// enabled for one or more.
        /// </summary>
        public List<MarkedDataViewModel> SelectedMarkedDataViewModels
        {
            get { return _selectedMarkedDataViewModels; }

            set
            {
                if (SetProperty(ref _selectedMarkedDataViewModels, value))
                {
                    ((DelegateCommand)DetailsCommand).Enabled = _selectedMarkedDataViewModels.Count == 1;
                    ((DelegateCommand)UnprotectCommand).Enabled = _selectedMarkedDataViewModels.Any();
                    ((DelegateCommand)PlaybackCommand).Enabled = _selectedMarkedDataViewModels.Count == 1;
                    ((DelegateCommand)ExportCommand).Enabled = _selectedMarkedDataViewModels.Count == 1;

                    // Any -1 size makes the whole selection -1; otherwise the sizes are added up.
                    // For example, sizes 100 and 250 give 350, while 100 and -1 give -1.
                    SelectedProtectionSize = _selectedMarkedDataViewModels.Any(i => i.RetentionSize == -1)
                        ? -1
                        : _selectedMarkedDataViewModels.Sum(i => i.RetentionSize);
                }
            }
        }

        /// <summary>
        /// Set only through InvalidateSearch, which keeps the page and the queued search in step.
        /// </summary>
        public int Page
        {
            get { return _page; }
            set
            {
                SetProperty(ref _page, value);
            }
        }

        /// <summary>
        /// Any change in column goes back to page 0 but keeps the creation bounds, like paging
        /// does.
        /// </summary>
        public string SortTarget
        {
            get { return _sortTarget; }
            set
            {
                if (SetProperty(ref _sortTarget, value))
                {
                    InvalidateSearch(0, true);
                }
            }
        }

        /// <summary>
        /// The telemetry event is sent before the new value is stored, so it reports the direction
        /// held before this set, and it is sent even when the value does not change.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }
            set
            {
                SendSortingTelemetryEvent();
                if (SetProperty(ref _sortDirection, value))
                {
                    InvalidateSearch(0, true);
                }
            }
        }

        /// <summary>
        /// Works like a command. Picking an item stores it, then a queued reset sets it back to
        /// null, so the combo box shows no selection and the same item can be picked again.
        /// </summary>
        public string SelectedDeviceOption
        {
            get { return _selectedDeviceOption; }
            set
            {
                if (value != null)
                {
                    // Picking "All" clears the device list. The SearchDevices setter then starts a
                    // new search and resets the device text.
                    if (value == _deviceAllComboBoxItem)
                    {
                        SearchDevices = new List<Camera>();
                    }

                    SetProperty(ref _selectedDeviceOption, value);
                    // Queued rather than run at once, so the view can see the picked value before
                    // it goes back to null.
                    _uiDispatcher.BeginInvoke(
                        new MethodInvoker(
                            delegate { SelectedDeviceOption = null; }));
                }
                else
                {
                    // The reset path only stores null and starts no search.
                    SetProperty(ref _selectedDeviceOption, null);
                }
            }
        }

        public string SelectedUserOption
        {
            get { return _selectedUserOption; }
            set
            {
                // Switching between "All" and "Me" changes the user list that Search builds, so a
                // new search for page 0 is started.
                if (SetProperty(ref _selectedUserOption, value))
                {
                    InvalidateSearch(0, false);
                }
            }
        }

        /// <summary>
        /// Reset to false each time a search starts, and set from the searcher's result when the
        /// matching results arrive.
        /// </summary>
        public bool SearchErrorOccurred
        {
            get { return _searchErrorOccurred; }
            private set
            {
                SetProperty(ref _searchErrorOccurred, value);
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Each change of the text starts a new search for page 0. Search records only
                // whether the text is blank for telemetry.
                if (SetProperty(ref _searchText, value))
                {
                    InvalidateSearch(0, false);
                }
            }
        }
        
        /// <summary>
        /// Devices used as the search filter. Setting them refreshes the summary text and tooltip
        /// shown for the filter.
        /// </summary>
        public List<Camera> SearchDevices
        {
            get => _searchDevices;
            set
            {
                if (SetProperty(ref _searchDevices, value))
                {
                    // The search is queued before the text is updated, but it runs later on the
                    // dispatcher, so the order does not affect the results.
                    InvalidateSearch(0, false);

                    if (_searchDevices.Count == 0)
                    {
                        SearchDevicesText = _deviceAllComboBoxItem;
                        SearchDevicesToolTipText = _deviceAllComboBoxItem;

                        return;
                    }

                    // For example, cameras named Door and Lobby give the tooltip "Door,Lobby",
                    // while the text shows the generic multiple-devices string; a single camera
                    // shows its own name in both.
                    string resultText = string.Join(",", _searchDevices.Select((x) => x.Name).ToList());

                    SearchDevicesText = _searchDevices.Count == 1 ? resultText : Strings.EvidenceLockDeviceFilterMultipleDevices;
                    SearchDevicesToolTipText = resultText;
                }
            }
        }

        public string SearchDevicesText
        {
            get => _searchDevicesText;
            set => SetProperty(ref _searchDevicesText, value);
        }

        public string SearchDevicesToolTipText
        {
            get => _searchDevicesToolTipText;
            set => SetProperty(ref _searchDevicesToolTipText, value);
        }

        /// <summary>
        /// Set by the completion handler from all returned items, and reset to 0 at the start of
        /// each Search.
        /// </summary>
        public long TotalProtectionSize
        {
            get { return _totalProtectionSize; }
            set
            {
                SetProperty(ref _totalProtectionSize, value);
            }
        }

        public long SelectedProtectionSize
        {
            get { return _selectedProtectionSize; }
            set
            {
                SetProperty(ref _selectedProtectionSize, value);
            }
        }

        /// <summary>
        /// Read from the export manager on every access rather than stored.
        /// </summary>
        public bool IsExportVisible => Application.ControllerManager.ApplicationController.ExportManager.IsExportOptionEnabled;

        /// <summary>
        /// Set from the time-zone manager when one is given. TimeZoneManager_OnTimeZoneChanged then
        /// recomputes the intervals, since setting this property alone does not.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get => _timeZone;
            set => SetProperty(ref _timeZone, value);
        }

        /// <summary>
        /// Turns the chosen lock-time option into UTC bounds and a telemetry value, shows the
        /// result on the combo box, then starts a search for page 0. An option that matches no
        /// branch leaves the earlier bounds in place.
        /// </summary>
        private void LockSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged(object sender, EventArgs e)
        {
            if (LockSelectIntervalComboBoxModel.SelectedIntervalOption == _lockCustomSelectIntervalOption)
            {
                // Custom bounds come from the combo box model and are converted with
                // ToUniversalTime. The telemetry value is the length of the span in "c" format;
                // for example, a two-hour span is recorded as "Custom interval: 02:00:00".
                _searchLockFromDateTime = LockSelectIntervalComboBoxModel.CustomIntervalFromTime.ToUniversalTime();
                _searchLockToDateTime = LockSelectIntervalComboBoxModel.CustomIntervalToTime.ToUniversalTime();
                _newTelemetryProperties["Lock interval"] =
                    string.Format(CultureInfo.InvariantCulture, "{0}: {1}", "Custom interval", (_searchLockToDateTime - _searchLockFromDateTime).ToString("c", CultureInfo.InvariantCulture));
            }
            else if (LockSelectIntervalComboBoxModel.SelectedIntervalOption == _lockTodaySelectIntervalOption)
            {
                // Local "now" in TimeZone, so the day boundaries follow the selected zone. For
                // example, at 01:30 in a UTC+2 zone, today starts at 22:00 UTC on the previous UTC
                // day.
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone);
                _searchLockFromDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date, TimeZone);
                // The end is one tick before the next local midnight, so the range covers the
                // whole day without reaching into the next one.
                _searchLockToDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(1).AddTicks(-1), TimeZone);
                _newTelemetryProperties["Lock interval"] = "Today";
            }
            else if (LockSelectIntervalComboBoxModel.SelectedIntervalOption == _lockYesterdaySelectIntervalOption)
            {
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone);
                _searchLockFromDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(-1), TimeZone);
                _searchLockToDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddTicks(-1), TimeZone);
                _newTelemetryProperties["Lock interval"] = "Yesterday";
            }
            else if (LockSelectIntervalComboBoxModel.SelectedIntervalOption == _lockLast7DaysSelectIntervalOption)
            {
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone);
                // Six days back plus today makes seven calendar days, ending at the last tick of
                // today.
                _searchLockFromDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(-6), TimeZone);
                _searchLockToDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(1).AddTicks(-1), TimeZone);
                _newTelemetryProperties["Lock interval"] = "Last 7 days";
            }
            else if (LockSelectIntervalComboBoxModel.SelectedIntervalOption == _lockAllSelectIntervalOption)
            {
                // Open bounds, not converted, which stand for no lock-time limit.
                _searchLockFromDateTime = DateTime.MinValue;
                _searchLockToDateTime = DateTime.MaxValue;
                _newTelemetryProperties["Lock interval"] = "All";
            }

            // Passes the chosen bounds and the length limit to the combo box model, whatever
            // option was chosen.
            LockSelectIntervalComboBoxModel.SetEffectiveInterval(_searchLockFromDateTime, _searchLockToDateTime, MaxFilterCustomStringSize);

            InvalidateSearch(0, false);
        }

        /// <summary>
        /// Creation bounds are computed in a shared method because InvalidateSearch also calls it,
        /// so relative creation ranges stay current on each fresh search.
        /// </summary>
        private void CreationSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged(object sender, EventArgs e)
        {
            UpdateCreationFilterTimes();
            InvalidateSearch(0, false);
        }

        /// <summary>
        /// Same pattern as the lock-time handler, but the relative options look forward from today.
        /// </summary>
        private void ExpireSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged(object sender, EventArgs e)
        {
            if (ExpireSelectIntervalComboBoxModel.SelectedIntervalOption == _expireCustomSelectIntervalOption)
            {
                _searchExpireFromDateTime = ExpireSelectIntervalComboBoxModel.CustomIntervalFromTime.ToUniversalTime();
                _searchExpireToDateTime = ExpireSelectIntervalComboBoxModel.CustomIntervalToTime.ToUniversalTime();
                _newTelemetryProperties["Expiry date"] =
                    string.Format(CultureInfo.InvariantCulture, "{0}: {1}", "Custom interval", (_searchExpireToDateTime - _searchExpireFromDateTime).ToString("c", CultureInfo.InvariantCulture));
            }
            else if (ExpireSelectIntervalComboBoxModel.SelectedIntervalOption == _expireTodaySelectIntervalOption)
            {
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone);
                _searchExpireFromDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date, TimeZone);
                _searchExpireToDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(1).AddTicks(-1), TimeZone);
                _newTelemetryProperties["Expiry date"] = "Today";
            }
            else if (ExpireSelectIntervalComboBoxModel.SelectedIntervalOption == _expireTomorrowSelectIntervalOption)
            {
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone);
                // "Tomorrow" covers local midnight after today up to one tick before the midnight
                // after that.
                _searchExpireFromDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(1), TimeZone);
                _searchExpireToDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(2).AddTicks(-1), TimeZone);
                _newTelemetryProperties["Expiry date"] = "Tomorrow";
            }
            else if (ExpireSelectIntervalComboBoxModel.SelectedIntervalOption == _expireNext7DaysSelectIntervalOption)
            {
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone);
                // "Next 7 days" starts at today's local midnight and ends one tick before the
                // start of the seventh day ahead, so today counts as the first of the seven.
                _searchExpireFromDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date, TimeZone);
                _searchExpireToDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(7).AddTicks(-1), TimeZone);
                _newTelemetryProperties["Expiry date"] = "Next 7 days";
            }
            else if (ExpireSelectIntervalComboBoxModel.SelectedIntervalOption == _expireAllSelectIntervalOption)
            {
                _searchExpireFromDateTime = DateTime.MinValue;
                _searchExpireToDateTime = DateTime.MaxValue;
                _newTelemetryProperties["Expiry date"] = "All";
            }

            ExpireSelectIntervalComboBoxModel.SetEffectiveInterval(_searchExpireFromDateTime, _searchExpireToDateTime, MaxFilterCustomStringSize);

            InvalidateSearch(0, false);
        }

        /// <summary>
        /// Can be raised off the UI thread, so all work happens inside the dispatcher call. Results
        /// are accepted only when their id matches the search that is still awaited.
        /// </summary>
        private void _evidenceLockSearcher_SearchCompleted(object sender, EvidenceLockSearchResult e)
        {
            _uiDispatcher.BeginInvokeOrCall(() =>
            {
                if (e.SearchId == _currentSearchId)
                {
                    // Each returned item is wrapped in a MarkedDataViewModel and added to the
                    // collection that Search cleared when it started.
                    foreach (var markedDataViewModel in e.MarkedDatas.Select(markedData => new MarkedDataViewModel(markedData)))
                    {
                        SearchResult.Add(markedDataViewModel);
                    }

                    _currentSearchId = Guid.Empty;
                    // Uses the same -1 rule as SelectedProtectionSize: any item with size -1 makes
                    // the total -1, otherwise the sizes are added up.
                    TotalProtectionSize = e.MarkedDatas.Any(m => m.RetentionSize == -1) ? -1 : e.MarkedDatas.Sum(m => m.RetentionSize);
                    SearchErrorOccurred = e.SearchErrorOccurred;
                }
            });
        }

        /// <summary>
        /// Computes the creation bounds and the "Created" telemetry value from the selected option,
        /// using the same day arithmetic as the lock-time handler. It starts no search, which lets
        /// InvalidateSearch call it without looping.
        /// </summary>
        private void UpdateCreationFilterTimes()
        {
            if (CreationSelectIntervalComboBoxModel.SelectedIntervalOption == _creationCustomSelectIntervalOption)
            {
                _searchCreationFromDateTime = CreationSelectIntervalComboBoxModel.CustomIntervalFromTime.ToUniversalTime();
                _searchCreationToDateTime = CreationSelectIntervalComboBoxModel.CustomIntervalToTime.ToUniversalTime();
                _newTelemetryProperties["Created"] =
                    string.Format(CultureInfo.InvariantCulture, "{0}: {1}", "Custom interval", (_searchCreationToDateTime - _searchCreationFromDateTime).ToString("c", CultureInfo.InvariantCulture));
            }
            else if (CreationSelectIntervalComboBoxModel.SelectedIntervalOption == _creationTodaySelectIntervalOption)
            {
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone);
                _searchCreationFromDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date, TimeZone);
                _searchCreationToDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(1).AddTicks(-1), TimeZone);
                _newTelemetryProperties["Created"] = "Today";
            }
            else if (CreationSelectIntervalComboBoxModel.SelectedIntervalOption == _creationYesterdaySelectIntervalOption)
            {
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone);
                _searchCreationFromDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(-1), TimeZone);
                _searchCreationToDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddTicks(-1), TimeZone);
                _newTelemetryProperties["Created"] = "Yesterday";
            }
            else if (CreationSelectIntervalComboBoxModel.SelectedIntervalOption == _creationLast7DaysSelectIntervalOption)
            {
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone);
                _searchCreationFromDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(-6), TimeZone);
                _searchCreationToDateTime = TimeZoneInfo.ConvertTimeToUtc(now.Date.AddDays(1).AddTicks(-1), TimeZone);
                _newTelemetryProperties["Created"] = "Last 7 days";
            }
            else if (CreationSelectIntervalComboBoxModel.SelectedIntervalOption == _creationAllSelectIntervalOption)
            {
                _searchCreationFromDateTime = DateTime.MinValue;
                _searchCreationToDateTime = DateTime.MaxValue;
                _newTelemetryProperties["Created"] = "All";
            }

            CreationSelectIntervalComboBoxModel.SetEffectiveInterval(_searchCreationFromDateTime, _searchCreationToDateTime, MaxFilterCustomStringSize);
        }

        /// <summary>
        /// Marks the search stale and queues one Search. Many calls before the dispatcher runs lead
        /// to one query using the latest state, because the first queued Search sets _isSearchValid
        /// and the rest return at once.
        /// </summary>
        private void InvalidateSearch(int page, bool keepToDateTime)
        {
            // Skipped during construction, so the defaults do not each queue a search.
            if (!_initialized)
                return;
            // Filter and refresh paths pass false and get creation bounds recomputed from the
            // clock. Paging and sorting pass true to keep the window the earlier pages came from.
            if (!keepToDateTime)
            {
                UpdateCreationFilterTimes();
            }

            Page = page;

            _isSearchValid = false;

            _uiDispatcher.BeginInvoke(
                new MethodInvoker(
                    delegate
                    {
                        Search();
                    }));
        }

        /// <summary>
        /// Builds the query from the current filters, logs filter-change telemetry, starts the
        /// searcher and stores its id. Results are added later by the completion handler.
        /// </summary>
        private void Search()
        {
            if (_isSearchValid)
                return;

            _isSearchValid = true;

            // Old rows and totals are cleared at once, so the list stays empty until the new
            // results arrive.
            SearchResult.Clear();

            TotalProtectionSize = 0;

            var users = new List<string>();
            // The user list holds the current user only for "Me" and only when the server command
            // controller reports one. Otherwise it is empty.
            if (_selectedUserOption == _userMeComboBoxItem && Application.ControllerManager.ServerCommandController.VMODomainAndUser != null)
            {
                users.Add(Application.ControllerManager.ServerCommandController.VMODomainAndUser);
            }

            // The default order applies when SortTarget is null or is a key not listed below. Each
            // mapped option is one fixed value, and the direction is passed separately as the
            // ascending flag.
            var sortOrderOption = SortOrderOption.RecordingCreatedDesc;
            if (SortTarget == "Header")
                sortOrderOption = SortOrderOption.HeaderAsc;
            if (SortTarget == "StartTime")
                sortOrderOption = SortOrderOption.StartDateAsc;
            if (SortTarget == "EndTime")
                sortOrderOption = SortOrderOption.EndDateAsc;
            if (SortTarget == "Created")
                sortOrderOption = SortOrderOption.RecordingCreatedDesc;
            if (SortTarget == "RetentionExpire")
                sortOrderOption = SortOrderOption.ExpirationDateAsc;
            if (SortTarget == "User")
                sortOrderOption = SortOrderOption.OwnerAsc;
            if (SortTarget == "RetentionSize")
                sortOrderOption = SortOrderOption.SizeAsc;
            
            // Adds the text, user and device parts to the pending telemetry description. Only
            // whether SearchText is non-blank is recorded, not the text.
            TelemetryBuilder.BuildEvidenceLockFilterProperties(_newTelemetryProperties, !string.IsNullOrWhiteSpace(SearchText), users, SearchDevices);
            if (_currentTelemetryProperties != null)
            {
                // Only entries that differ from the previous search are sent, and no event is
                // raised when nothing changed.
                IDictionary<string, string> telemetryPropertiesDiff = TelemetryBuilder.GetPartialDiffBetweenDictionaries(_newTelemetryProperties, _currentTelemetryProperties);
                if (telemetryPropertiesDiff.Count > 0)
                {
                    ClientControl.Instance.TelemetryClient.TrackEvent("Evidence filtering changed", telemetryPropertiesDiff);
                }
            }
            // The pending dictionary becomes the record of this search, and a copy becomes the new
            // pending one, so later edits by the handlers do not change the record.
            _currentTelemetryProperties = _newTelemetryProperties;
            _newTelemetryProperties = new Dictionary<string, string>(_currentTelemetryProperties);

            // The returned id replaces the id of any search still running, so that search's
            // results are dropped when they arrive.
            _currentSearchId = _evidenceLockSearcher.Search(
                SearchText,
                _searchLockFromDateTime,
                _searchLockToDateTime,
                _searchCreationFromDateTime,
                _searchCreationToDateTime,
                _searchExpireFromDateTime,
                _searchExpireToDateTime,
                DateTime.MinValue,
                DateTime.MaxValue,
                users,
                SearchDevices,
                sortOrderOption,
                SortDirection == ListSortDirection.Ascending,
                Page,
                PageSize);

            // Clears any earlier error flag now that a new query is under way.
            SearchErrorOccurred = false;
        }

        /// <summary>
        /// Opens the edit dialog for the first selected lock. It is blocked when any of its cameras
        /// lacks the view right, or when no camera can be resolved.
        /// </summary>
        private void ExecuteDetailsCommand()
        {
            if (SelectedMarkedDataViewModels == null || !SelectedMarkedDataViewModels.Any())
                return;

            var camerasWithoutViewRightsRemoved = false;
            // Device ids that resolve to no camera are left out without setting the flag. The flag
            // is set only by a camera that is found but lacks the RetentionView right.
            var markedDataCameras = GetMarkedDataCamerasWithRetentionViewRights(SelectedMarkedDataViewModels.First(), out camerasWithoutViewRightsRemoved);

            if (camerasWithoutViewRightsRemoved)
            {
                VideoOSMessageBox.Show(
                    _window,
                    Strings.MessageBoxDetailsEvidenceLockTitle,
                    null,
                    Strings.MessageBoxDetailsEvidenceLockMessageSomeDevicesWithoutViewRight,
                    VideoOSMessageBox.Buttons.Ok,
                    VideoOSMessageBox.ResultButtons.None,
                    new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Warning });
                return;
            }

            // Also covers locks whose devices resolve to no camera at all; the same message text
            // is shown as for missing rights.
            if (!markedDataCameras.Any())
            {
                VideoOSMessageBox.Show(
                    _window,
                    Strings.MessageBoxDetailsEvidenceLockTitle,
                    null,
                    Strings.MessageBoxDetailsEvidenceLockMessageSomeDevicesWithoutViewRight,
                    VideoOSMessageBox.Buttons.Ok,
                    VideoOSMessageBox.ResultButtons.None,
                    new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Warning });
                return;
            }

            var treeNodeFactory = new SearchTreeNodeFactory(_workroom);
            // The camera picker built in the lambda below uses this search manager and a tree-node
            // factory over the workroom.
            var searchManager = NotRecommendedIoCUtils.ResolveDependency<ISearchManager>(true);
            var edited = _evidenceLockManager.ShowEditDialog(
                _window,
                SelectedMarkedDataViewModels.First().MarkedData,
                addItemAction =>
                    CameraSearchViewModel.Create<Camera>(
                        searchManager,
                        treeNodeFactory,
                        false,
                        camera => camera,
                        cameras => addItemAction.Invoke(cameras),
                        false)
            );
            // A search for page 0 runs again only when the manager reports that the lock was
            // changed.
            if (edited)
            {
                InvalidateSearch(0, false);
            }
        }

        /// <summary>
        /// Removes protection only from selected locks where the user holds the retention-update
        /// right on every device, and asks for confirmation first.
        /// </summary>
        private void ExecuteUnprotectCommand()
        {
            var markedDatasToDelete = new List<MarkedData>();
            foreach (var selectedMarkedDataViewModel in SelectedMarkedDataViewModels)
            {
                // The lock is kept only when the counts match. For example, three device ids with
                // one speaker lacking the right give 2 against 3, so that lock is left out; an id
                // that resolves to no device also lowers the count.
                if (GetMarkedDataDevicesWithRetentionUpdateRights(selectedMarkedDataViewModel).Count == selectedMarkedDataViewModel.DeviceIds.Count)
                {
                    markedDatasToDelete.Add(selectedMarkedDataViewModel.MarkedData);
                }
            }

            // The telemetry count is the number of locks that can be deleted, not the number
            // selected.
            ClientControl.Instance.TelemetryClient.TrackEvent("Evidence list Delete button pressed", new Dictionary<string, string> { { "Count", markedDatasToDelete.Count.ToString(CultureInfo.InvariantCulture) } });
            // Reports that some locks will be skipped, then goes on with the ones that remain.
            if (SelectedMarkedDataViewModels.Count != markedDatasToDelete.Count)
            {
                VideoOSMessageBox.Show(
                    _window,
                    Strings.MessageBoxUnprotectEvidenceLockTitle,
                    null,
                    Strings.MessageBoxUnprotectEvidenceLockMessageNotPossible,
                    VideoOSMessageBox.Buttons.Ok,
                    VideoOSMessageBox.ResultButtons.None,
                    new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Error });
            }

            if (markedDatasToDelete.Any())
            {
                var yesNoResult = VideoOSMessageBox.Show(
                    _window,
                    Strings.MessageBoxUnprotectEvidenceLockTitle,
                    null,
                    Strings.MessageBoxUnprotectEvidenceLockMessageConfirm,
                    VideoOSMessageBox.Buttons.OkCancel,
                    VideoOSMessageBox.ResultButtons.Ok,
                    new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Question },
                    false,
                    new VideoOSMessageBox.Options
                    {
                        YesButtonAppearance = VideoOSMessageBox.ButtonAppearances.Emphasized,
                        YesButtonText = Strings.EvidenceLockConfirmDeleteYesButtonText,
                        NoButtonText = Strings.EvidenceLockConfirmDeleteNoButtonText
                    });

                if (yesNoResult.Button == VideoOSMessageBox.ResultButtons.Ok)
                {
                    // After the manager processes the delete, the list is searched again from page
                    // 0.
                    _evidenceLockManager.ProcessDelete(_window, false, markedDatasToDelete);
                    InvalidateSearch(0, false);
                }
            }
        }

        /// <summary>
        /// Adds the cameras of the first selected lock, over its start and end time, to the export
        /// list, then shows the result notices.
        /// </summary>
        private void ExecuteExportCommand()
        {
            ClientControl.Instance.TelemetryClient.TrackEvent("Evidence list Export button pressed");
            var camerasWithoutViewRightsRemoved = false;
            var markedDataCameras = GetMarkedDataCamerasWithRetentionViewRights(SelectedMarkedDataViewModels.First(), out camerasWithoutViewRightsRemoved);
            // The two messages separate "all cameras lack the right" from "the lock has no
            // cameras". When only some cameras lack the right, no message is shown and the rest
            // are exported.
            if (camerasWithoutViewRightsRemoved)
            {
                if (!markedDataCameras.Any())
                {
                    VideoOSMessageBox.Show(
                        _window,
                        Strings.MessageBoxExportEvidenceLockTitle,
                        null,
                        Strings.MessageBoxExportEvidenceLockMessageAllCamerasWithoutViewRight,
                        VideoOSMessageBox.Buttons.Ok,
                        VideoOSMessageBox.ResultButtons.None,
                        new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Warning });
                }
            }
            else if (!markedDataCameras.Any())
            {
                VideoOSMessageBox.Show(
                    _window,
                    Strings.MessageBoxExportEvidenceLockTitle,
                    null,
                    Strings.MessageBoxExportEvidenceLockMessageNoCamerasInEvidenceLock,
                    VideoOSMessageBox.Buttons.Ok,
                    VideoOSMessageBox.ResultButtons.None,
                    new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Warning });
            }

            if (markedDataCameras.Any())
            {
                // Only cameras the user may view are added. The helpers below show success,
                // already-added and permission-denied results from the same result set.
                var addToExportResults = Application.ControllerManager.ApplicationController.ExportManager.AddToExport(markedDataCameras.Cast<Device>().ToList(),
                    SelectedMarkedDataViewModels.First().StartTime,
                    SelectedMarkedDataViewModels.First().EndTime);
                ExportResultsNotificationHelper.ShowSuccessToasts(addToExportResults, Application.ControllerManager, null, Application.ControllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace);
                ExportResultsNotificationHelper.ShowAlreadyAddedToasts(addToExportResults, Application.ControllerManager, null, Application.ControllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace);
                ExportResultsNotificationHelper.HandlePermissionDeniedResults(addToExportResults, Application.ControllerManager);
            }
        }

        /// <summary>
        /// Opens the first selected lock's viewable cameras in a floating playback window at the
        /// lock's start time.
        /// </summary>
        private void ExecutePlaybackCommand()
        {
            ClientControl.Instance.TelemetryClient.TrackEvent("Evidence list View button pressed");
            var camerasWithoutViewRightsRemoved = false;
            var markedDataCameras = GetMarkedDataCamerasWithRetentionViewRights(SelectedMarkedDataViewModels.First(), out camerasWithoutViewRightsRemoved);
            if (camerasWithoutViewRightsRemoved)
            {
                if (!markedDataCameras.Any())
                {
                    VideoOSMessageBox.Show(
                        _window,
                        Strings.MessageBoxPlaybackEvidenceLockTitle,
                        null,
                        Strings.MessageBoxPlaybackEvidenceLockMessageAllCamerasWithoutViewRight,
                        VideoOSMessageBox.Buttons.Ok,
                        VideoOSMessageBox.ResultButtons.None,
                        new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Warning });
                }
            }
            else if (!markedDataCameras.Any())
            {
                VideoOSMessageBox.Show(
                     _window,
                     Strings.MessageBoxPlaybackEvidenceLockTitle,
                     null,
                     Strings.MessageBoxPlaybackEvidenceLockMessageNoCamerasInEvidenceLock,
                     VideoOSMessageBox.Buttons.Ok,
                     VideoOSMessageBox.ResultButtons.None,
                     new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Warning });
            }

            // More than 25 cameras are cut to the first 25 after a warning. For example, 30
            // viewable cameras open 25.
            if (markedDataCameras.Count > 25)
            {
                VideoOSMessageBox.Show(
                    _window,
                    Strings.MessageBoxPlaybackEvidenceLockTitle,
                    null,
                    Strings.MessageBoxPlaybackEvidenceLockMessageMax25Devices,
                    VideoOSMessageBox.Buttons.Ok,
                    VideoOSMessageBox.ResultButtons.None,
                    new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Warning });
                markedDataCameras = markedDataCameras.Take(25).ToList();
            }


            if (markedDataCameras.Any())
            {
                var showCamerasCommand = new ShowCamerasInFloatingWindowData();
                // Each camera's device id is looked up as a camera item in the platform
                // configuration for the message.
                showCamerasCommand.Cameras = markedDataCameras.Select(markedDataCamera =>
                    Configuration.Instance.GetItem(markedDataCamera.DeviceId, Kind.Camera)).ToList();
                showCamerasCommand.Mode = Mode.ClientPlayback;
                showCamerasCommand.BrowseTime = SelectedMarkedDataViewModels.First().StartTime;
                // The message is sent through the platform environment manager rather than by
                // opening a window here.
                EnvironmentManager.Instance.SendMessage(new Message("SmartClient.ShowCamerasInFloatingWindowCommand", showCamerasCommand));
            }
        }

        /// <summary>
        /// Reports the current SortTarget and SortDirection values; it is called from the
        /// SortDirection setter before the new value is stored.
        /// </summary>
        private void SendSortingTelemetryEvent()
        {
            ClientControl.Instance.TelemetryClient.TrackEvent("Evidence sorting changed", new Dictionary<string, string>()
            {
                { "Column", SortTarget },
                { "Direction", SortDirection.ToString() }
            });
        }

        /// <summary>
        /// Resolves each device id as a camera and keeps those with the RetentionView right. Ids
        /// that resolve to no camera are skipped without setting the output flag.
        /// </summary>
        private static List<Camera> GetMarkedDataCamerasWithRetentionViewRights(MarkedDataViewModel markedData, out bool camerasWithoutViewRightsRemoved)
        {
            camerasWithoutViewRightsRemoved = false;
            var markedDataCameras = new List<Camera>();
            foreach (var deviceId in markedData.DeviceIds)
            {
                var camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (camera.CameraAccess.RetentionView)
                    {
                        markedDataCameras.Add(camera);
                    }
                    else
                    {
                        camerasWithoutViewRightsRemoved = true;
                    }
                }
            }

            return markedDataCameras;
        }

        /// <summary>
        /// Resolves each device id and keeps cameras, speakers, metadata devices and microphones
        /// that have their retention-update right. Any other device type, and any id that resolves
        /// to no device, is left out.
        /// </summary>
        private static List<Device> GetMarkedDataDevicesWithRetentionUpdateRights(MarkedDataViewModel markedData)
        {
            var markedDataDevices = new List<Device>();
            foreach (var deviceId in markedData.DeviceIds)
            {
                var device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
                if (device != null)
                {
                    if ((device is Camera && ((Camera)device).CameraAccess.RetentionUpdate) ||
                        (device is Speaker && ((Speaker)device).SpeakerAccess.RetentionUpdate) ||
                        (device is VideoOS.Shared.ServerAPI.MetadataDevice && ((VideoOS.Shared.ServerAPI.MetadataDevice)device).MetadataDeviceSecurity.RetentionUpdate) ||
                        (device is Microphone && ((Microphone)device).MicrophoneAccess.RetentionUpdate))
                    {
                        markedDataDevices.Add(device);
                    };
                }
            }

            return markedDataDevices;
        }

        /// <summary>
        /// Recomputes the lock, expiry and creation bounds in the new zone. The handlers and the
        /// final call each invalidate the search, and these merge into one query.
        /// </summary>
        private void TimeZoneManager_OnTimeZoneChanged(object sender, EventArgs args)
        {
            TimeZone = _timeZoneManager.SelectedTimeZone;
            LockSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged(this, EventArgs.Empty);
            ExpireSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged(this, EventArgs.Empty);
            UpdateCreationFilterTimes();
            InvalidateSearch(0, false);
        }

        /// <summary>
        /// Detaches from the time-zone manager only on the first call with disposing true; later
        /// calls return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            if (_timeZoneManager != null)
            {
                _timeZoneManager.TimeZoneChanged -= TimeZoneManager_OnTimeZoneChanged;
            }
        }

        /// <summary>
        /// Standard dispose pattern; finalization is suppressed after the managed clean-up.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
