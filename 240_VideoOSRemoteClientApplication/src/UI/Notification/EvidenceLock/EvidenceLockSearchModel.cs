/*
 * Backs a WPF search screen for evidence locks: it gathers filter values (free text, lock,
 * creation and expiry date ranges, user and devices, sort order, page), runs a paged search
 * through EvidenceLockSearcher and fills SearchResult on the UI dispatcher. Filter and sort
 * setters and the interval combo handlers call InvalidateSearch, which marks the search stale and
 * queues one Search on the dispatcher. Each search gets an id, and completion events whose id does
 * not match the latest are dropped. The commands act on SelectedItems: editing, unprotecting,
 * exporting or playing back a lock, each first checking the user's rights on the lock's devices.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.UI.Expert;
using VideoOS.RemoteClient.Application.UI.Expert.CommonEvents;
using VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.resources;
using VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI.SelectIntervalComboBoxControl;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.Utility;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Components;
using Camera = VideoOS.Shared.ServerAPI.Camera;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
  internal class EvidenceLockSearchModel : ViewModelBase
  {
    #region Private fields

    /// <summary>
    /// Dispatcher of the UI thread; searches are queued on it and completion events are moved onto
    /// it before SearchResult is touched.
    /// </summary>
    private readonly Dispatcher _uiDispatcher;
    /// <summary>
    /// Shared service for all error, warning and yes/no message boxes and for the window context
    /// they open in.
    /// </summary>
    private readonly IDialogController _dialogController;
    private readonly IEvidenceLockManager _evidenceLockManager;
    private EvidenceLockSearcher _evidenceLockSearcher;
    /// <summary>
    /// Id returned by the most recent Search call; only a completion with this id is shown, and it
    /// goes back to Guid.Empty once that result has arrived.
    /// </summary>
    private Guid _currentSearchId = Guid.Empty;

    private bool _searchInProgress = false;
    private bool _searchErrorOccurred = false;

    private string _sortTarget;
    private ListSortDirection _sortDirection;

    /// <summary>
    /// False while a search has been requested but not yet started; Search sets it back to true, so
    /// several queued Search calls collapse into one.
    /// </summary>
    private bool _isSearchValid;
    /// <summary>
    /// Zero-based page index passed to the searcher together with PageSize.
    /// </summary>
    private int _page;

    private string _searchText;
    private DateTime _searchLockFromDateTime;
    private DateTime _searchLockToDateTime;

    private DateTime _searchCreationFromDateTime;
    private DateTime _searchCreationToDateTime;

    private DateTime _searchExpireFromDateTime;
    private DateTime _searchExpireToDateTime;

    private string _selectedUserOption;
    private string _selectedDeviceOption;

    /// <summary>
    /// Each date filter gets four fixed choices plus a Custom one; only the Custom option of each
    /// group is built with true as its second argument.
    /// </summary>
    private SelectIntervalOption _lockTodaySelectIntervalOption = new SelectIntervalOption(Strings.LockTodaySelectIntervalOption, false);
    private SelectIntervalOption _lockYesterdaySelectIntervalOption = new SelectIntervalOption(Strings.LockYesterdaySelectIntervalOption, false);
    private SelectIntervalOption _lockLast7DaysSelectIntervalOption = new SelectIntervalOption(Strings.LockLast7DaysSelectIntervalOption, false);
    private SelectIntervalOption _lockAllSelectIntervalOption = new SelectIntervalOption(Strings.LockAllSelectIntervalOption, false);
    private SelectIntervalOption _lockCustomSelectIntervalOption = new SelectIntervalOption(Strings.LockCustomSelectIntervalOption, true);

    private SelectIntervalOption _creationTodaySelectIntervalOption = new SelectIntervalOption(Strings.CreationTodaySelectIntervalOption, false);
    private SelectIntervalOption _creationYesterdaySelectIntervalOption = new SelectIntervalOption(Strings.CreationYesterdaySelectIntervalOption, false);
    private SelectIntervalOption _creationLast7DaysSelectIntervalOption = new SelectIntervalOption(Strings.CreationLast7DaysSelectIntervalOption, false);
    private SelectIntervalOption _creationAllSelectIntervalOption = new SelectIntervalOption(Strings.CreationAllSelectIntervalOption, false);
    private SelectIntervalOption _creationCustomSelectIntervalOption = new SelectIntervalOption(Strings.CreationCustomSelectIntervalOption, true);

    private SelectIntervalOption _expireTodaySelectIntervalOption = new SelectIntervalOption(Strings.ExpireTodaySelectIntervalOption, false);
    private SelectIntervalOption _expireTomorrowSelectIntervalOption = new SelectIntervalOption(Strings.ExpireTomorrowSelectIntervalOption, false);
    private SelectIntervalOption _expireNext7DaysSelectIntervalOption = new SelectIntervalOption(Strings.ExpireNext7DaysSelectIntervalOption, false);
    private SelectIntervalOption _expireAllSelectIntervalOption = new SelectIntervalOption(Strings.ExpireAllSelectIntervalOption, false);
    private SelectIntervalOption _expireCustomSelectIntervalOption = new SelectIntervalOption(Strings.ExpireCustomSelectIntervalOption, true);

    private string _userAllComboBoxItem = Strings.UserAllComboBoxItem;
    private string _userMeComboBoxItem = Strings.UserMeComboBoxItem;
    private string _deviceAllComboBoxItem = Strings.DeviceAllComboBoxItem;
    private string _deviceSelectComboBoxItem = Strings.DeviceSelectComboBoxItem;

    /// <summary>
    /// Devices to filter on; an empty list is what the All device option sets.
    /// </summary>
    private List<Camera> _searchDevices = new List<Camera>();

    /// <summary>
    /// Stays null until the view assigns a selection; the commands that depend on it start disabled
    /// in the constructor.
    /// </summary>
    private List<VideoOS.Shared.ServerAPI.MarkedData> _selectedItems;

    private long _totalProtectionSize;
    private long _selectedProtectionSize;

    /// <summary>
    /// Guards InvalidateSearch so that property and combo setup in the constructor does not start
    /// searches before all filters are in place.
    /// </summary>
    private bool _initialized;

    #endregion

    #region Public properties

    public string DeviceSelectComboBoxItem
    {
      get { return _deviceSelectComboBoxItem; }
    }

    public ICommand RefreshCommand { get; private set; }

    public ICommand NextPageCommand { get; private set; }

    public ICommand PrevPageCommand { get; private set; }

    public ICommand DetailsCommand { get; private set; }

    public ICommand UnprotectCommand { get; private set; }

    public ICommand PlaybackCommand { get; private set; }

    public ICommand ExportCommand { get; private set; }

    public ICommand EvidenceLockDoubleClickCommand { get; private set; }

    /// <summary>
    /// Number of locks asked for per page; Search passes it with Page to the searcher.
    /// </summary>
    public static int PageSize
    {
      get { return 100; }
    }

    public ObservableCollection<VideoOS.Shared.ServerAPI.MarkedData> SearchResult { get; private set; }

    public SelectIntervalComboBoxModel LockSelectIntervalComboBoxModel { get; set; }

    public SelectIntervalComboBoxModel CreationSelectIntervalComboBoxModel { get; set; }

    public SelectIntervalComboBoxModel ExpireSelectIntervalComboBoxModel { get; set; }

    public List<string> UserOptions { get; set; }

    public List<string> DeviceOptions { get; set; }

    public List<VideoOS.Shared.ServerAPI.MarkedData> SelectedItems
    {
      get { return _selectedItems; }
      set
      {
        // Details, Playback and Export work on a single lock and are enabled only for exactly one
        // selected item, while Unprotect accepts any non-empty selection.
        if (SetProperty(ref _selectedItems, value))
        {
          ((DelegateCommand)DetailsCommand).Enabled = (_selectedItems.Count == 1);
          ((DelegateCommand)UnprotectCommand).Enabled = _selectedItems.Any();
          ((DelegateCommand)PlaybackCommand).Enabled = (_selectedItems.Count == 1);
          ((DelegateCommand)ExportCommand).Enabled = (_selectedItems.Count == 1);

          // Adds up RetentionSize over the selection, for example items of 10 and 25 give
          // SelectedProtectionSize 35.
          long sum = 0;
          foreach (var selectedItem in _selectedItems)
          {
            sum += selectedItem.RetentionSize;
          }
          SelectedProtectionSize = sum;
        }
      }
    }

    public int Page
    {
      get { return _page; }
      set { SetProperty(ref _page, value); }
    }

    public string SortTarget
    {
      get { return _sortTarget; }
      // A new sort order restarts at page 0 but passes true so the creation window already in use
      // is kept rather than recomputed from the current time.
      set { if (SetProperty(ref _sortTarget, value)) { InvalidateSearch(0, true); } }
    }

    public ListSortDirection SortDirection
    {
      get { return _sortDirection; }
      // Same as SortTarget: a changed direction reloads page 0 with the existing creation window.
      set { if (SetProperty(ref _sortDirection, value)) { InvalidateSearch(0, true); } }
    }

    public string SelectedDeviceOption
    {
      get { return _selectedDeviceOption; }
      set
      {
        // A non-null value is a pick from the combo; null is only the reset that follows it.
        if (value != null)
        {
          // Picking All clears the device filter by assigning a new empty list through
          // SearchDevices, whose setter invalidates the search when SetProperty reports a change.
          if (value == _deviceAllComboBoxItem) { SearchDevices = new List<Camera>(); }

          SetProperty(ref _selectedDeviceOption, value);
          // After storing the pick, a reset to null is queued on the dispatcher; once it runs, the
          // selection is null again, so choosing the same item later counts as a change.
          _uiDispatcher.BeginInvoke(new MethodInvoker(() => { SelectedDeviceOption = null; }));
        }
        else
        {
          SetProperty(ref _selectedDeviceOption, null);
        }
      }
    }

    public string SelectedUserOption
    {
      get { return _selectedUserOption; }
      set
      {
        // SetProperty returns true only when the value differs, so reselecting the same user
        // option starts no search.
        if (SetProperty(ref _selectedUserOption, value))
        {
          InvalidateSearch(0, false);;
        }
      }
    }

    public bool SearchInProgress
    {
      get { return _searchInProgress; }
      private set { SetProperty(ref _searchInProgress, value); }
    }

    public bool SearchErrorOccurred
    {
      get { return _searchErrorOccurred; }
      private set { SetProperty(ref _searchErrorOccurred, value); }
    }

    public string SearchText
    {
      get { return _searchText; }
      // Each changed text restarts at page 0 and refreshes the creation window, since
      // keepToDateTime is false.
      set { if (SetProperty(ref _searchText, value)) { InvalidateSearch(0, false);; } }
    }

    public List<Camera> SearchDevices
    {
      get { return _searchDevices; }
      // Any changed device list restarts the search at page 0.
      set { if (SetProperty(ref _searchDevices, value)) { InvalidateSearch(0, false); } }
    }

    /// <summary>
    /// Sum of RetentionSize over the page currently in SearchResult, set when a matching search
    /// completes and zeroed when a new one starts.
    /// </summary>
    public long TotalProtectionSize
    {
      get { return _totalProtectionSize; }
      set { SetProperty(ref _totalProtectionSize, value); }
    }

    public long SelectedProtectionSize
    {
      get { return _selectedProtectionSize; }
      set { SetProperty(ref _selectedProtectionSize, value); }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Wires up the searcher, the three interval combo models, the user and device options and the
    /// commands, then runs the first search. Everything before _initialized is set goes through
    /// InvalidateSearch without effect, so the single search at the end sees the full starting
    /// state: All for lock, creation and expiry, Me as user, no device filter, newest created
    /// first.
    /// </summary>
    public EvidenceLockSearchModel(Dispatcher uiDispatcher)
    {
      _uiDispatcher = uiDispatcher;
      _dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);
      _evidenceLockManager = NotRecommendedIoCUtils.ResolveDependency<IEvidenceLockManager>(true);

      SearchResult = new ObservableCollection<VideoOS.Shared.ServerAPI.MarkedData>();

      _evidenceLockSearcher = new EvidenceLockSearcher();
      // Completion events may arrive off the UI thread; the handler marshals them back before
      // touching SearchResult.
      _evidenceLockSearcher.SearchCompleted += _evidenceLockSearcher_SearchCompleted;

      LockSelectIntervalComboBoxModel = new SelectIntervalComboBoxModel();
      LockSelectIntervalComboBoxModel.SelectedIntervalOptionIndexChanged += LockSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged;
      LockSelectIntervalComboBoxModel.SelectIntervalOptions = new List<SelectIntervalOption>()
                              {
                                _lockTodaySelectIntervalOption,
                                _lockYesterdaySelectIntervalOption,
                                _lockLast7DaysSelectIntervalOption,
                                _lockAllSelectIntervalOption,
                                _lockCustomSelectIntervalOption
                              };
      // The default lock interval is All; the index is looked up by reference rather than
      // hard-coded, so reordering the option list keeps the default.
      LockSelectIntervalComboBoxModel.SelectedIntervalOptionIndex = LockSelectIntervalComboBoxModel.SelectIntervalOptions.IndexOf(_lockAllSelectIntervalOption);

      CreationSelectIntervalComboBoxModel = new SelectIntervalComboBoxModel();
      CreationSelectIntervalComboBoxModel.SelectedIntervalOptionIndexChanged += CreationSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged;
      CreationSelectIntervalComboBoxModel.SelectIntervalOptions = new List<SelectIntervalOption>()
                              {
                                _creationTodaySelectIntervalOption,
                                _creationYesterdaySelectIntervalOption,
                                _creationLast7DaysSelectIntervalOption,
                                _creationAllSelectIntervalOption,
                                _creationCustomSelectIntervalOption
                              };
      CreationSelectIntervalComboBoxModel.SelectedIntervalOptionIndex = CreationSelectIntervalComboBoxModel.SelectIntervalOptions.IndexOf(_creationAllSelectIntervalOption);

      ExpireSelectIntervalComboBoxModel = new SelectIntervalComboBoxModel();
      ExpireSelectIntervalComboBoxModel.SelectedIntervalOptionIndexChanged += ExpireSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged;
      ExpireSelectIntervalComboBoxModel.SelectIntervalOptions = new List<SelectIntervalOption>()
                              {
                                _expireTodaySelectIntervalOption,
                                _expireTomorrowSelectIntervalOption,
                                _expireNext7DaysSelectIntervalOption,
                                _expireAllSelectIntervalOption,
                                _expireCustomSelectIntervalOption
                              };
      ExpireSelectIntervalComboBoxModel.SelectedIntervalOptionIndex = ExpireSelectIntervalComboBoxModel.SelectIntervalOptions.IndexOf(_expireAllSelectIntervalOption);

      UserOptions = new List<string>()
                    {
                      _userAllComboBoxItem,
                      _userMeComboBoxItem
                    };
      // Me is the starting user filter; its setter calls InvalidateSearch, which returns early
      // because _initialized is still false.
      SelectedUserOption = _userMeComboBoxItem;

      DeviceOptions = new List<string>()
                      {
                        _deviceAllComboBoxItem,
                        _deviceSelectComboBoxItem
                      };
      // Starts with no device option shown in the combo; a null value only stores null and queues
      // nothing.
      SelectedDeviceOption = null;

      // The fields are set directly rather than through SortTarget and SortDirection, whose
      // setters would invalidate the search.
      _sortTarget = EvidenceLockSortTargets.Created;
      _sortDirection = ListSortDirection.Descending;

      RefreshCommand = new DelegateCommand(_ =>
      {
        InvalidateSearch(0, false);
      });

      PrevPageCommand = new DelegateCommand(_ =>
      {
        // Paging passes true so every page of one result set uses the same creation window;
        // recomputing it would move its end to the current time between pages.
        InvalidateSearch(Page - 1, true);
      });

      NextPageCommand = new DelegateCommand(_ =>
      {
        InvalidateSearch(Page + 1, true);
      });

      DetailsCommand = new DelegateCommand(_ =>
      {
        ExecuteDetailsCommand();
      });

      UnprotectCommand = new DelegateCommand(_ =>
      {
        ExecuteUnprotectCommand();
      });

      PlaybackCommand = new DelegateCommand(_ =>
      {
        ExecutePlaybackCommand();
      });

      ExportCommand = new DelegateCommand(_ =>
      {
        ExecuteExportComand();
      });

      EvidenceLockDoubleClickCommand = new DelegateCommand(_ =>
      {
        ExecuteDetailsCommand();
      });


      ((DelegateCommand)DetailsCommand).Enabled = false;
      ((DelegateCommand)UnprotectCommand).Enabled = false;
      ((DelegateCommand)PlaybackCommand).Enabled = false;
      ((DelegateCommand)ExportCommand).Enabled = false;

      // Marks the search as valid and enables invalidation; the InvalidateSearch call that follows
      // then clears the flag and queues the first Search.
      _isSearchValid = true;
      _initialized = true;

      InvalidateSearch(0, false);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Turns the lock interval choice into the from/to range used by Search. A negative index means
    /// the custom interval, whose times come from the combo model. For a fixed option on a day D,
    /// Today gives D 00:00 to D+1 00:00, Yesterday D-1 to D, Last 7 days D-6 to D+1 (today plus six
    /// earlier days), and All the full DateTime range.
    /// </summary>
    void LockSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged(object sender, EventArgs e)
    {
      if (LockSelectIntervalComboBoxModel.SelectedIntervalOptionIndex < 0)
      {
        _searchLockFromDateTime = LockSelectIntervalComboBoxModel.CustomIntervalFromTime;
        _searchLockToDateTime = LockSelectIntervalComboBoxModel.CustomIntervalToTime;
      }
      else
      {
        if (LockSelectIntervalComboBoxModel.SelectIntervalOptions[LockSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _lockTodaySelectIntervalOption)
        {
          _searchLockFromDateTime = DateTime.Now.Date;
          _searchLockToDateTime = _searchLockFromDateTime.AddDays(1);
        }

        if (LockSelectIntervalComboBoxModel.SelectIntervalOptions[LockSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _lockYesterdaySelectIntervalOption)
        {
          _searchLockFromDateTime = DateTime.Now.Date.AddDays(-1);
          _searchLockToDateTime = DateTime.Now.Date;
        }

        if (LockSelectIntervalComboBoxModel.SelectIntervalOptions[LockSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _lockLast7DaysSelectIntervalOption)
        {
          _searchLockFromDateTime = DateTime.Now.Date.AddDays(-6);
          _searchLockToDateTime = _searchLockFromDateTime.AddDays(7);
        }

        if (LockSelectIntervalComboBoxModel.SelectIntervalOptions[LockSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _lockAllSelectIntervalOption)
        {
          _searchLockFromDateTime = DateTime.MinValue;
          _searchLockToDateTime = DateTime.MaxValue;
        }
      }

      // Hands the computed range back to the combo model for display, then reloads from page 0.
      LockSelectIntervalComboBoxModel.SetEffectiveInterval(_searchLockFromDateTime, _searchLockToDateTime, Strings.LockOptionPrepend);
      InvalidateSearch(0, false);
    }

    /// <summary>
    /// Creation ranges are computed in UpdateCreationFilterTimes because InvalidateSearch also
    /// calls it on every non-paging search.
    /// </summary>
    void CreationSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged(object sender, EventArgs e)
    {
      UpdateCreationFilterTimes();
      InvalidateSearch(0, false);
    }

    /// <summary>
    /// Same pattern as the lock handler but looking forward: on day D, Today is D to D+1, Tomorrow
    /// D+1 to D+2, Next 7 days D to D+7, All the full DateTime range, and a negative index takes
    /// the custom times.
    /// </summary>
    private void ExpireSelectIntervalComboBoxModel_SelectedIntervalOptionIndexChanged(object sender, EventArgs e)
    {
      if (ExpireSelectIntervalComboBoxModel.SelectedIntervalOptionIndex < 0)
      {
        _searchExpireFromDateTime = ExpireSelectIntervalComboBoxModel.CustomIntervalFromTime;
        _searchExpireToDateTime = ExpireSelectIntervalComboBoxModel.CustomIntervalToTime;
      }
      else
      {
        if (ExpireSelectIntervalComboBoxModel.SelectIntervalOptions[ExpireSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _expireTodaySelectIntervalOption)
        {
          _searchExpireFromDateTime = DateTime.Now.Date;
          _searchExpireToDateTime = _searchExpireFromDateTime.AddDays(1);
        }

        if (ExpireSelectIntervalComboBoxModel.SelectIntervalOptions[ExpireSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _expireTomorrowSelectIntervalOption)
        {
          _searchExpireFromDateTime = DateTime.Now.Date.AddDays(1);
          _searchExpireToDateTime = _searchExpireFromDateTime.AddDays(1);
        }

        if (ExpireSelectIntervalComboBoxModel.SelectIntervalOptions[ExpireSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _expireNext7DaysSelectIntervalOption)
        {
          _searchExpireFromDateTime = DateTime.Now.Date;
          _searchExpireToDateTime = _searchExpireFromDateTime.AddDays(7);
        }

        if (ExpireSelectIntervalComboBoxModel.SelectIntervalOptions[ExpireSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _expireAllSelectIntervalOption)
        {
          _searchExpireFromDateTime = DateTime.MinValue;
          _searchExpireToDateTime = DateTime.MaxValue;
        }
      }

      ExpireSelectIntervalComboBoxModel.SetEffectiveInterval(_searchExpireFromDateTime, _searchExpireToDateTime, Strings.ExpireOptionPrepend);
      InvalidateSearch(0, false);
    }

    /// <summary>
    /// Receives the searcher's result; it may be raised on any thread, and stale results are
    /// ignored.
    /// </summary>
    private void _evidenceLockSearcher_SearchCompleted(object sender, EvidenceLockSearchResult e)
    {
      // Dispatcher.CurrentDispatcher belongs to the calling thread, so a mismatch means the event
      // came from elsewhere; the handler re-queues itself on the UI dispatcher with the same
      // arguments and returns.
      if (_uiDispatcher != Dispatcher.CurrentDispatcher)
      {
        _uiDispatcher.BeginInvoke(new MethodInvoker(() => _evidenceLockSearcher_SearchCompleted(sender, e)));
        return;
      }

      // A search started later has replaced _currentSearchId, so results of an older search fall
      // through here and SearchResult keeps only the latest page.
      if (e.SearchId == _currentSearchId)
      {
        long sum = 0;
        foreach (var markedData in e.MarkedDatas)
        {
          SearchResult.Add(markedData);
          sum += markedData.RetentionSize;
        }
        
        // Clearing the id means a second completion with the same id would not add the items
        // again.
        _currentSearchId = Guid.Empty;
        TotalProtectionSize = sum;
        SearchErrorOccurred = e.SearchErrorOccurred;
        SearchInProgress = false;
      }
    }

    /// <summary>
    /// Recomputes the creation range from the creation combo. Unlike the lock range, fixed options
    /// end at the current moment instead of midnight: at 14:30 on day D, Today is D 00:00 to D
    /// 14:30 and Last 7 days D-6 00:00 to D 14:30, while Yesterday ends at D 00:00 and All starts
    /// at DateTime.MinValue. A negative index takes the custom times as they are.
    /// </summary>
    private void UpdateCreationFilterTimes()
    {
      if (CreationSelectIntervalComboBoxModel.SelectedIntervalOptionIndex < 0)
      {
        _searchCreationFromDateTime = CreationSelectIntervalComboBoxModel.CustomIntervalFromTime;
        _searchCreationToDateTime = CreationSelectIntervalComboBoxModel.CustomIntervalToTime;
      }
      else
      {
        if (CreationSelectIntervalComboBoxModel.SelectIntervalOptions[CreationSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _creationTodaySelectIntervalOption)
        {
          _searchCreationFromDateTime = DateTime.Now.Date;
          _searchCreationToDateTime = DateTime.Now;
        }

        if (CreationSelectIntervalComboBoxModel.SelectIntervalOptions[CreationSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _creationYesterdaySelectIntervalOption)
        {
          _searchCreationFromDateTime = DateTime.Now.Date.AddDays(-1);
          _searchCreationToDateTime = DateTime.Now.Date;
        }

        if (CreationSelectIntervalComboBoxModel.SelectIntervalOptions[CreationSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _creationLast7DaysSelectIntervalOption)
        {
          _searchCreationFromDateTime = DateTime.Now.Date.AddDays(-6);
          _searchCreationToDateTime = DateTime.Now;
        }

        if (CreationSelectIntervalComboBoxModel.SelectIntervalOptions[CreationSelectIntervalComboBoxModel.SelectedIntervalOptionIndex] == _creationAllSelectIntervalOption)
        {
          _searchCreationFromDateTime = DateTime.MinValue;
          _searchCreationToDateTime = DateTime.Now;
        }
      }

      CreationSelectIntervalComboBoxModel.SetEffectiveInterval(_searchCreationFromDateTime, _searchCreationToDateTime, Strings.CreationOptionPrepend);
    }

    /// <summary>
    /// Central entry point for reloading: sets the page, optionally refreshes the creation window,
    /// marks the search stale and queues Search on the dispatcher. Calls made before the
    /// constructor finishes do nothing. Several calls in one dispatcher turn queue several Search
    /// calls, but only the first runs a search.
    /// </summary>
    private void InvalidateSearch(int page, bool keepToDateTime)
    {
      if (!_initialized) { return; }

      // Refreshing pulls the end of Today, Last 7 days and All up to the current time; paging and
      // sorting pass true to keep the window of the current result.
      if (!keepToDateTime)
      {
        UpdateCreationFilterTimes();
      }

      Page = page;
      _isSearchValid = false;
      _uiDispatcher.BeginInvoke(new MethodInvoker(() => Search()));
    }

    /// <summary>
    /// Starts one paged search with the current filters and records its id. It clears the visible
    /// results and total at once; they are filled again by the completion handler.
    /// </summary>
    void Search()
    {
      // Another queued Search has already run since the last invalidation.
      if (_isSearchValid) { return; }
      _isSearchValid = true;

      SearchResult.Clear();
      TotalProtectionSize = 0;

      // With Me the current domain user is the only name passed; with All the list stays empty.
      List<string> userNames = new List<string>();
      if (_selectedUserOption == _userMeComboBoxItem)
      {
        userNames.Add(Application.ControllerManager.ServerCommandController.DomainAndUser);
      }

      // Maps the column name to the server sort field; an unknown SortTarget keeps CreateTime.
      // Each if compares against a different constant, so at most one matches.
      SortOrderOption sortOrder = SortOrderOption.CreateTime;
      if (SortTarget == EvidenceLockSortTargets.Headline) { sortOrder = SortOrderOption.Header; }
      if (SortTarget == EvidenceLockSortTargets.Description) { sortOrder = SortOrderOption.Description; }
      if (SortTarget == EvidenceLockSortTargets.From) { sortOrder = SortOrderOption.StartTime; }
      if (SortTarget == EvidenceLockSortTargets.To) { sortOrder = SortOrderOption.EndTime; }
      if (SortTarget == EvidenceLockSortTargets.Created) { sortOrder = SortOrderOption.CreateTime; }
      if (SortTarget == EvidenceLockSortTargets.Expires) { sortOrder = SortOrderOption.RetentionExpireTime; }
      if (SortTarget == EvidenceLockSortTargets.User) { sortOrder = SortOrderOption.UserName; }
      if (SortTarget == EvidenceLockSortTargets.Size) { sortOrder = SortOrderOption.Size; }

      // The fourth date range is always passed as the full DateTime range, and ascending order is
      // passed as a bool derived from SortDirection.
      _currentSearchId = _evidenceLockSearcher.Search(SearchText, _searchLockFromDateTime, _searchLockToDateTime,
                                                     _searchCreationFromDateTime, _searchCreationToDateTime,
                                                     _searchExpireFromDateTime, _searchExpireToDateTime,
                                                     DateTime.MinValue, DateTime.MaxValue,
                                                     userNames, SearchDevices,
                                                     sortOrder, (SortDirection == ListSortDirection.Ascending),
                                                     Page, PageSize);

      // Clears a previous error and marks the search busy until the completion handler sets both
      // from the result.
      SearchErrorOccurred = false;
      SearchInProgress = true;
    }

    /// <summary>
    /// Opens the edit dialog for the first selected lock, but only when the user has retention view
    /// rights on every known camera in it and it has at least one such camera. Both failures show
    /// the same error text. When the dialog reports a change, the list reloads from page 0.
    /// </summary>
    private void ExecuteDetailsCommand()
    {
      if ((SelectedItems == null) || !SelectedItems.Any())
      {
        return;
      }

      bool camerasWithoutViewRightsRemoved;
      List<Camera> searchResultCameras = GetMarkedDataCamerasWithRetentionViewRights(SelectedItems.First(), out camerasWithoutViewRightsRemoved);

      if (camerasWithoutViewRightsRemoved)
      {
        _dialogController.ShowMessageAsError(Strings.MessageBoxDetailsEvidenceLockTitle,
                                             Strings.MessageBoxDetailsEvidenceLockMessageSomeDevicesWithoutViewRight,
                                             _dialogController.GetWindowContextFromActiveWindow());
        return;
      }

      if (!searchResultCameras.Any())
      {
        _dialogController.ShowMessageAsError(Strings.MessageBoxDetailsEvidenceLockTitle,
                                             Strings.MessageBoxDetailsEvidenceLockMessageSomeDevicesWithoutViewRight,
                                             _dialogController.GetWindowContextFromActiveWindow());
        return;
      }

      SearchTreeNodeFactory treeNodeFactory = new SearchTreeNodeFactory(Application.MainWindowManager.WorkroomController.SelectedWorkroom);
      var searchManager = NotRecommendedIoCUtils.ResolveDependency<ISearchManager>(true);

      // The dialog gets a factory that builds a camera search view model; the cameras picked there
      // are forwarded to the addItemAction the dialog supplies.
      bool evidenceLockModified = _evidenceLockManager.ShowEditDialog(_dialogController.GetWindowContextFromSelectedWindow(), SelectedItems.First(),
                                        addItemAction => CameraSearchViewModel.Create(searchManager, treeNodeFactory, false, c => c,
                                                                                      cameras => addItemAction(cameras), false));

      if (evidenceLockModified)
      {
        InvalidateSearch(0, false);
      }
    }

    /// <summary>
    /// Removes protection from those selected locks where the user holds the retention update right
    /// on every device. A lock counts only if the number of permitted devices equals its DeviceIds
    /// count, so a device missing from the configuration also excludes it. Example: of three
    /// selected locks, two qualify, so a warning is shown and, after confirmation, only those two
    /// are passed on.
    /// </summary>
    private void ExecuteUnprotectCommand()
    {
      List<VideoOS.Shared.ServerAPI.MarkedData> unprotectableMarkedDatas = new List<VideoOS.Shared.ServerAPI.MarkedData>();
      foreach (VideoOS.Shared.ServerAPI.MarkedData markedData in SelectedItems)
      {
        List<VideoOS.Shared.ServerAPI.Device> devicesWithRetentionUpdateRight = GetMarkedDataDevicesWithRetentionUpdateRights(markedData);
        if ((devicesWithRetentionUpdateRight.Count() == markedData.DeviceIds.Count()))
        {
          unprotectableMarkedDatas.Add(markedData);
        }
      }

      // With no qualifying lock only the error is shown; the confirmation below is skipped because
      // the list is empty.
      if (!unprotectableMarkedDatas.Any())
      {
        _dialogController.ShowMessageAsError(Strings.MessageBoxUnprotectEvidenceLockTitle,
                                             Strings.MessageBoxUnprotectEvidenceLockMessageNoUserRightOnAll,
                                             _dialogController.GetWindowContextFromActiveWindow());
      }
      else if (SelectedItems.Count != unprotectableMarkedDatas.Count)
      {
        _dialogController.ShowMessageAsWarning(Strings.MessageBoxUnprotectEvidenceLockTitle,
                                               Strings.MessageBoxUnprotectEvidenceLockMessageNoUserRightOnSome,
                                               _dialogController.GetWindowContextFromActiveWindow());
      }

      if (unprotectableMarkedDatas.Any())
      {
        // A null answer from the dialog counts as No.
        bool isConfirmed = _dialogController.ShowMessageAsYesNoQuestion(Strings.MessageBoxUnprotectEvidenceLockTitle,
                                                                        Strings.MessageBoxUnprotectEvidenceLockMessageConfirm,
                                                                        _dialogController.GetWindowContextFromActiveWindow()) ?? false;
        if (isConfirmed)
        {
          bool evidenceLockModified = _evidenceLockManager.ProcessDelete(_dialogController.GetWindowContextFromActiveWindow(), false, unprotectableMarkedDatas);

          if (evidenceLockModified)
          {
            InvalidateSearch(0, false);
          }
        }
      }
    }

    /// <summary>
    /// Starts the device based export for the first selected lock's cameras over its start and end
    /// time. The all-without-rights error comes only when rights removed cameras and none remain; a
    /// lock with no known cameras gets the no-cameras error. If some cameras were removed but
    /// others remain, the export runs with the remaining ones and no message is shown.
    /// </summary>
    private void ExecuteExportComand()
    {
      bool camerasWithoutViewRightsRemoved;
      List<Camera> searchResultCameras = GetMarkedDataCamerasWithRetentionViewRights(SelectedItems.First(), out camerasWithoutViewRightsRemoved);

      if (camerasWithoutViewRightsRemoved && (!searchResultCameras.Any()))
      {
        _dialogController.ShowMessageAsError(Strings.MessageBoxExportEvidenceLockTitle,
                                             Strings.MessageBoxExportEvidenceLockMessageAllCamerasWithoutViewRight,
                                             _dialogController.GetWindowContextFromActiveWindow());
      }
      else if (!searchResultCameras.Any())
      {
        _dialogController.ShowMessageAsError(Strings.MessageBoxExportEvidenceLockTitle,
                                             Strings.MessageBoxExportEvidenceLockMessageNoCamerasInEvidenceLock,
                                             _dialogController.GetWindowContextFromActiveWindow());
      }

      if (searchResultCameras.Any())
      {
        // The action takes the cameras as a list of Device plus the lock's start and end times.
        ActionsManager.Invoke(typeof(ShowExportDialogDeviceBasedAction), new object[] {
                          searchResultCameras.Cast<Device>().ToList(),
                          SelectedItems.First().StartTime,
                          SelectedItems.First().EndTime
        });
      }
    }

    /// <summary>
    /// Opens the first selected lock's viewable cameras in a floating playback window positioned at
    /// the lock's start time, with the same error messages as export.
    /// </summary>
    private void ExecutePlaybackCommand()
    {
      bool camerasWithoutViewRightsRemoved;
      List<Camera> searchResultCameras = GetMarkedDataCamerasWithRetentionViewRights(SelectedItems.First(), out camerasWithoutViewRightsRemoved);

      if (camerasWithoutViewRightsRemoved && (!searchResultCameras.Any()))
      {
        _dialogController.ShowMessageAsError(Strings.MessageBoxPlaybackEvidenceLockTitle,
                                             Strings.MessageBoxPlaybackEvidenceLockMessageAllCamerasWithoutViewRight,
                                             _dialogController.GetWindowContextFromActiveWindow());
      }
      else if (!searchResultCameras.Any())
      {
        _dialogController.ShowMessageAsError(Strings.MessageBoxPlaybackEvidenceLockTitle,
                                             Strings.MessageBoxPlaybackEvidenceLockMessageNoCamerasInEvidenceLock,
                                             _dialogController.GetWindowContextFromActiveWindow());
      }

      // At most 25 cameras are shown; with 30 viewable cameras a warning is shown and the first 25
      // in DeviceIds order are kept.
      if (searchResultCameras.Count > 25)
      {
        _dialogController.ShowMessageAsWarning(Strings.MessageBoxPlaybackEvidenceLockTitle,
                                               Strings.MessageBoxPlaybackEvidenceLockMessageMax25Devices,
                                               _dialogController.GetWindowContextFromActiveWindow());
        searchResultCameras = searchResultCameras.Take(25).ToList();
      }

      if (searchResultCameras.Any())
      {
        ShowCamerasInFloatingWindowData floatingData = new ShowCamerasInFloatingWindowData();
        // Server API cameras are turned into platform configuration items by their DeviceId, the
        // form the floating window message expects.
        floatingData.Cameras = searchResultCameras.Select(markedDataCamera => VideoOS.Platform.Configuration.Instance.GetItem(markedDataCamera.DeviceId, Kind.Camera)).ToList();
        floatingData.Mode = Mode.ClientPlayback;
        floatingData.BrowseTime = SelectedItems.First().StartTime;

        EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.ShowCamerasInFloatingWindowCommand, floatingData));
      }
    }

    /// <summary>
    /// Collects the cameras of a lock that the user may view recorded retention for. Ids the server
    /// configuration does not resolve to a camera are skipped without setting the flag; the flag is
    /// set only for a known camera without the right. Example: ids for a permitted camera, a camera
    /// without the right and an unknown device give a list of one and the flag true.
    /// </summary>
    static private List<Camera> GetMarkedDataCamerasWithRetentionViewRights(VideoOS.Shared.ServerAPI.MarkedData markedData, out bool camerasWithoutViewRightsRemoved)
    {
      camerasWithoutViewRightsRemoved = false;
      List<Camera> searchResultCameras = new List<Camera>();
      foreach (Guid deviceId in markedData.DeviceIds)
      {
        var camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(deviceId);
        if (camera != null)
        {
          if (camera.CameraAccess.RetentionView)
          {
            searchResultCameras.Add(camera);
          }
          else
          {
            camerasWithoutViewRightsRemoved = true;
          }
        }
      }
      return searchResultCameras;
    }

    [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Making code more readable")]
    private static List<Device> GetMarkedDataDevicesWithRetentionUpdateRights(VideoOS.Shared.ServerAPI.MarkedData markedData)
    {
      List<Device> devicesWithRetentionUpdateRight = new List<Device>();
      foreach (Guid deviceId in markedData.DeviceIds)
      {
        var device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
        if (device != null)
        {
          if (((device is Camera) && (((Camera)device).CameraAccess.RetentionUpdate)) ||
              ((device is Speaker) && (((Speaker)device).SpeakerAccess.RetentionUpdate)) ||
              ((device is MetadataDevice) && (((MetadataDevice)device).MetadataDeviceSecurity.RetentionUpdate)) ||
              ((device is Microphone) && (((Microphone)device).MicrophoneAccess.RetentionUpdate)))
          {
            devicesWithRetentionUpdateRight.Add(device);
          }
        }
      }
      return devicesWithRetentionUpdateRight;
    }
    #endregion
  }
}
