/*
 * Drives a centralized search screen: it holds the search scope (selected cameras, a time scope
 * and its named duration), the list of search criteria, the processed results and the user's
 * selection, and pushes scope and criteria changes into an ISearchModel. Raw results flow from the
 * model's SearchResultsReady event into a results preprocessor, whose ResultsProcessed event may
 * fire repeatedly and off the UI thread; those events are merged under a lock and applied once per
 * dispatcher pass, which then rebuilds SearchResults and the selection. Edits to scope or criteria
 * while a search template is active set ActiveSearchTemplateModified. The constructor restores
 * saved state through InitSearchModel and results-view loading, SaveStateTo writes it back, and
 * Dispose unsubscribes every handler the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.SearchManagers;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Comparers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.DateTimePicker;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.RecyclingFactory;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Managers;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Dashboard;

using ISearchManager = VideoOS.RemoteClient.Application.Components.Search.ISearchManager;

using EnumOption = VideoOS.RemoteClient.Application.Data.Options.EnumOption;
using Camera = VideoOS.Shared.ServerAPI.Camera;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// Apart from the pending-batch field guarded by _resultsProcessedInfoLock, this state is read
    /// and written through property setters that raise change notifications for the view.
    /// </summary>
    internal class SearchViewModel : ViewModelBase, ISearchViewModel
    {
        /// <summary>
        /// Combine type restored by RemoveSearchCriteria once the effective definition count drops
        /// to one.
        /// </summary>
        private const SearchResultCombineType DefaultSearchResultCombineType = SearchResultCombineType.And;
        /// <summary>
        /// Becomes true on any criteria, camera, scope or combine-type edit while a template is
        /// active; within this class it goes back to a stored value only in InitSearchModel.
        /// </summary>
        private bool _activeSearchTemplateModified;
        private SearchResultCombineType _searchResultCombineType = SearchResultCombineType.And;
        private bool _showPartialResults;
        public ObservableCollection<ISearchDefinitionViewModel> SearchDefinitions { get; } = new ObservableCollection<ISearchDefinitionViewModel>();
        /// <summary>
        /// Starts as an empty read-only list so bindings and the privacy-mask handler never see
        /// null before the first processed batch arrives.
        /// </summary>
        private IReadOnlyList<ISearchResultDataWrapper> _searchResults = new List<ISearchResultDataWrapper>().AsReadOnly();
        private IReadOnlyCollection<SearchFilter> _ignoredSearchFilters = new List<SearchFilter>().AsReadOnly();
        /// <summary>
        /// Keeps a focused partial result that was hidden when partial results were switched off,
        /// so it can be focused again when they are switched back on.
        /// </summary>
        private ISearchResultDataWrapper _focussedHiddenSearchResult;
        private ISearchResultDataWrapper _focussedSearchResult;
        /// <summary>
        /// Every assignment in this class supplies a new set instead of mutating this one, so
        /// SetProperty sees a new reference and raises change notifications.
        /// </summary>
        private ISet<ISearchResultDataWrapper> _selectedSearchResults = new HashSet<ISearchResultDataWrapper>();
        private ISearchDefinitionViewModel _inEditSearchDefinition;
        private bool _isSearchInProgress;
        public List<ScopeDuration> Durations { get; } = ScopeDuration.AllDurations;
        private ScopeDuration _selectedDuration;
        private bool _scopeDropDownOpen;
        private ITimeScope _selectedTimeScope;
        private TimeZoneInfo _timeZone = TimeZoneInfo.Local;
        private bool _customIntervalOpen;
        private FromToTimePickerResult _customPickerResult = FromToTimePickerResult.None;
        /// <summary>
        /// Non-null only while the custom interval popup is open after Custom was picked; it holds
        /// the duration to revert to if the popup closes without Set.
        /// </summary>
        private ScopeDuration _durationWhenCustomIntervalOpened;
        /// <summary>
        /// Replaced with a fresh instance whenever system information or the globally selected view
        /// item changes.
        /// </summary>
        private CameraSearchViewModel __cameraSearch;
        /// <summary>
        /// Rebuilt in name order by AddSelectedCameras; restored from state or a template in the
        /// order the ids are stored, up to MaxCameraCount entries.
        /// </summary>
        public BulkObservableCollection<ISelectedCamera> SelectedCameras { get; } = new BulkObservableCollection<ISelectedCamera>();

        [NotNull] private readonly ISearchModel _searchModel;
        private readonly IWpfMessageBoxService _msgBoxService;
        private readonly ITimeZoneManager _timeZoneManager;
        [NotNull] private readonly IPrivacyMaskManager _privacyMaskManager;
        /// <summary>
        /// Builds a camera search whose callback is AddSelectedCameras, so cameras picked there
        /// land in SelectedCameras under the camera limit.
        /// </summary>
        private readonly Func<CameraSearchViewModel> _cameraSearchFactory;
        private readonly ISearchResultsPreprocessor _resultsPreprocessor;
        private readonly ILogger _logger;
        /// <summary>
        /// Guards _resultsProcessedInfo, which the preprocessor's ResultsProcessed handler can
        /// write from a non-UI thread while the dispatcher callback and UpdateIsSearchInProgress
        /// read it.
        /// </summary>
        private readonly object _resultsProcessedInfoLock = new object();
        /// <summary>
        /// Null means no batch is pending; non-null means a dispatcher callback has been queued and
        /// will consume it.
        /// </summary>
        private ResultsProcessedInfo _resultsProcessedInfo;

        /// <summary>
        /// Accumulates several ResultsProcessed events between dispatcher passes: the latest result
        /// list and ignored filters replace earlier ones, while the items to reselect keep growing
        /// as a union.
        /// </summary>
        private class ResultsProcessedInfo
        {
            public IReadOnlyList<ISearchResultDataWrapper> SearchResults
            {
                get;
                private set;
            }
            public ISet<ISearchResultDataWrapper> SearchResultsToReselect
            {
                get;
            } = new HashSet<ISearchResultDataWrapper>();
            public IReadOnlyCollection<SearchFilter> IgnoredSearchFilters
            {
                get;
                private set;
            }

            /// <summary>
            /// Example: a first event with results R1 and reselect {A}, then a second with R2 and
            /// {B}, leaves SearchResults R2 and SearchResultsToReselect {A, B}.
            /// </summary>
            public void Update(ResultsProcessedEventArgs resultsProcessedEventArgs)
            {
                SearchResults = resultsProcessedEventArgs.SearchResults;
                IgnoredSearchFilters = resultsProcessedEventArgs.IgnoredSearchFilters;
                SearchResultsToReselect.UnionWith(resultsProcessedEventArgs.SearchResultsToReselect);
            }
        }

        public ISearchTemplateManager SearchTemplateManager { get; }

        public bool ActiveSearchTemplateModified
        {
            get => _activeSearchTemplateModified;
            set => SetProperty(ref _activeSearchTemplateModified, value);
        }

        /// <summary>
        /// Switching this changes which results are visible, so selection and focus must follow the
        /// new visibility.
        /// </summary>
        public bool ShowPartialResults
        {
            get => _showPartialResults;
            set
            {
                if (SetProperty(ref _showPartialResults, value))
                {
                    // As we may change what results are visible, we need to clear selection and update what to reselect.
                    var resultsToReselect = SelectedSearchResults
                        .Where(x => !x.IsPartialResult)
                        .Select(r => r.Id)
                        .ToList();
                    ClearSelection();

                    // The preprocessor reprocesses with the new flag and hands back the captured
                    // ids as items to reselect through a later ResultsProcessed event.
                    _resultsPreprocessor.SetIncludePartialResults(value, resultsToReselect);

                    // Runs after the flag has changed so the focused item is hidden or restored
                    // according to the new value.
                    HandleFocusedSearchResult();
                }
            }
        }

        public SearchResultCombineType SearchResultCombineType
        {
            get => _searchResultCombineType;
            set
            {
                // A new combine type changes how results from the definitions are joined, so the
                // old selection is dropped, no ids are kept for reselection, and a search restarts
                // with an empty definition list.
                if (SetProperty(ref _searchResultCombineType, value))
                {
                    ClearSelection();
                    _resultsPreprocessor.SetResultsToReselect(Enumerable.Empty<Guid>());

                    _resultsPreprocessor.SearchResultCombineType = value;
                    // The combine type is handed to the preprocessor before the search starts so
                    // results from the restarted search are combined the new way.
                    StartSearch(Enumerable.Empty<ISearchDefinitionViewModel>());

                    if (SearchTemplateManager.ActiveSearchTemplate != null)
                    {
                        ActiveSearchTemplateModified = true;
                    }
                }
            }
        }

        public ISearchSerializer SearchSerializer { get; }
        public IRecyclingFactory<SearchResultContainerView> SearchResultContainerFactory { get; }

        /// <summary>
        /// Read from the master server options on every access rather than cached, so it follows
        /// configuration changes.
        /// </summary>
        public bool SearchTemplatesEnabled =>
            ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions()
                .SaveSearches;

        public IReadOnlyCollection<SearchFilterCategory> SearchAttributeCategories { get; }

        /// <summary>
        /// Parameters marked CanBeNull (message box service, time zone manager, smart map factory)
        /// are stored as given; the others are checked first and throw when null.
        /// </summary>
        public SearchViewModel(
            [NotNull] IWorkroom workroom,
            [CanBeNull] IWpfMessageBoxService msgBoxService,
            [NotNull] Func<ISearchViewModel, ISearchModel, ISearchResultsViewModel> resultsViewModelFactory,
            [NotNull] Func<ISearchModel> searchModelFactory,
            [NotNull] ISearchManager searchManager,
            [NotNull] ITreeNodeFactory factory,
            [CanBeNull] ITimeZoneManager timeZoneManager,
            [NotNull] IPrivacyMaskManager privacyMaskManager,
            [NotNull] ISearchResultsPreprocessor resultsPreprocessor,
            [NotNull] ISearchTemplateManager searchTemplateManager,
            [NotNull] ISearchSerializer searchSerializer,
            [NotNull] CentralizedSearchState centralizedSearchState,
            [NotNull] IRecyclingFactory<SearchResultContainerView> searchResultContainerFactory,
            [CanBeNull] ISmartMapControlFactory smartMapControlFactory,
            [NotNull] ILogger logger)
        {
            workroom.NullCheck();
            resultsViewModelFactory.NullCheck();
            searchModelFactory.NullCheck();
            searchManager.NullCheck();
            factory.NullCheck();
            resultsPreprocessor.NullCheck();
            privacyMaskManager.NullCheck();
            searchTemplateManager.NullCheck();
            searchSerializer.NullCheck();
            centralizedSearchState.NullCheck();
            searchResultContainerFactory.NullCheck();
            logger.NullCheck();

            Workroom = workroom;
            SearchTemplateManager = searchTemplateManager;
            SearchSerializer = searchSerializer;
            SearchResultContainerFactory = searchResultContainerFactory;
            _msgBoxService = msgBoxService;
            // The model is created here and owned by this view model; Dispose unsubscribes from it
            // and disposes it.
            _searchModel = searchModelFactory();
            _timeZoneManager = timeZoneManager;
            _privacyMaskManager = privacyMaskManager;
            _resultsPreprocessor = resultsPreprocessor;
            SmartMapControlFactory = smartMapControlFactory;
            _logger = logger;

            // Handlers are attached before InitSearchModel so events raised while state is
            // restored already reach this instance.
            _searchModel.ErrorOccurred += Model_ErrorOccurred;
            _searchModel.IsSearchInProgressChanged += Model_IsSearchInProgressChanged;
            _searchModel.SearchResultsReady += SearchModelOnSearchResultsReady;
            _searchModel.SearchResultsCleared += SearchModelOnSearchResultsCleared;

            // Matches the field's initial And value, so the preprocessor and the property agree
            // before any state is restored.
            _resultsPreprocessor.SearchResultCombineType = SearchResultCombineType.And;
            _resultsPreprocessor.ResultsProcessed += _resultsPreprocessor_ResultsProcessed;
            _resultsPreprocessor.IsProcessingChanged += _resultsPreprocessor_IsProcessingChanged;
            SearchAttributeCategories = _searchModel.Categories;

            // Maps the device-count option to a cap: Count_50 gives 50, Count_500 gives 500,
            // Count_Unlimited gives int.MaxValue, and any other value falls to the default of 100.
            EnumOption searchOnMaxDevicesOption =
                (EnumOption)ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.CentralizedSearchMaxDeviceCount);
            switch ((OptionCentralizedSearchMaxDeviceCount)searchOnMaxDevicesOption.Value)
            {
                case OptionCentralizedSearchMaxDeviceCount.Count_50:
                    MaxCameraCount = 50;
                    break;
                default:
                    MaxCameraCount = 100;
                    break;
                case OptionCentralizedSearchMaxDeviceCount.Count_500:
                    MaxCameraCount = 500;
                    break;
                case OptionCentralizedSearchMaxDeviceCount.Count_Unlimited:
                    MaxCameraCount = int.MaxValue;
                    break;
            }

            // Command parameters are cast with as, so a parameter of another type arrives as null;
            // AddSearchCriteria and RemoveSearchCriteria ignore null, while EditCriteriaCommand
            // then assigns null to InEditSearchDefinition.
            AddCriteriaCommand = new DelegateCommand(c => AddSearchCriteria(c as SearchFilterCategory));
            RemoveCriteriaCommand = new DelegateCommand(c => RemoveSearchCriteria(c as ISearchDefinitionViewModel));
            EditCriteriaCommand = new DelegateCommand(c => InEditSearchDefinition = c as ISearchDefinitionViewModel);
            RemoveSelectedCameraCommand =
                new DelegateCommand(c => RemoveSelectedCamera(c as ISelectedCamera));
            // Empties the camera list, drops the selection and pushes the now camera-less scope to
            // the model; it can run only while at least one camera is selected.
            ClearSelectedCamerasCommand =
                new DelegateCommand(
                    _ =>
                    {
                        SelectedCameras.Clear();
                        ClearSelection();
                        UpdateSearchScopeInModel(_searchModel, SelectedCameras, SelectedTimeScope, SelectedDuration, true);
                        if (SearchTemplateManager.ActiveSearchTemplate != null)
                        {
                            ActiveSearchTemplateModified = true;
                        }
                    },
                    _ => SelectedCameras.Count > 0);

            // Kept as a factory so the system-information and view-selection handlers can rebuild
            // the camera search with the same arguments.
            _cameraSearchFactory = () => new CameraSearchViewModel(
                searchManager,
                factory,
                false,
                AddSelectedCameras,
                false);
            CameraSearch = _cameraSearchFactory();

            // Both subscriptions rebuild CameraSearch and are removed in Dispose.
            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_OnSystemInformationChangedEvent;
            ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItemChanged += GlobalViewSelection_SelectedViewItemChanged;

            // Built after MaxCameraCount, the commands and CameraSearch are set, since it receives
            // this instance together with the model.
            ResultsViewModel = resultsViewModelFactory(this, _searchModel);

            // Without a time zone manager, TimeZone stays at TimeZoneInfo.Local and time-zone
            // changes are not followed.
            if (_timeZoneManager != null)
            {
                TimeZone = _timeZoneManager.SelectedTimeZone;
                _timeZoneManager.TimeZoneChanged += TimeZoneManager_OnTimeZoneChanged;
            }

            _privacyMaskManager.RemovableMasksLiftedChanged += PrivacyMaskManagerOnRemovableMasksLiftedChanged;

            // Scope, cameras and criteria are restored before the results view loads its part of
            // the same state object.
            InitSearchModel(centralizedSearchState);
            ResultsViewModel.LoadStateFrom(centralizedSearchState);

            // When saved state lists selected results, any preprocessing started during restore is
            // cancelled and the preprocessor is cleared with those ids so they are reselected once
            // results come back.
            if (centralizedSearchState.SelectedSearchResults != null)
            {
                resultsPreprocessor.Cancel();
                _resultsPreprocessor.Clear(centralizedSearchState.SelectedSearchResults);
            }
        }

        /// <summary>
        /// A missing duration or time scope is stored as null; the results view model writes its
        /// own part of the state afterwards.
        /// </summary>
        public void SaveStateTo(CentralizedSearchState state)
        {
            state.ScopeDurationType = SelectedDuration?.ScopeType;
            state.FromTimeUtc = SelectedTimeScope?.From;
            state.ToTimeUtc = SelectedTimeScope?.To;
            state.SelectedCameraIds = SelectedCameras?.Select(c => c.Id).ToList();
            state.ShowPartialResults = ShowPartialResults;

            ResultsViewModel.SaveStateTo(state);
        }

        /// <summary>
        /// May run on a worker thread. Only the event that creates the pending batch queues a
        /// dispatcher callback; later events just merge into it. Example: three events before the
        /// dispatcher runs lead to one ProcessQueuedPreprocessorResults call holding the third
        /// result list and the union of all three reselect sets.
        /// </summary>
        private void _resultsPreprocessor_ResultsProcessed(object sender, ResultsProcessedEventArgs e)
        {
            var queueFirstItem = false;

            lock (_resultsProcessedInfoLock)
            {
                if (_resultsProcessedInfo == null)
                {
                    _resultsProcessedInfo = new ResultsProcessedInfo();
                    queueFirstItem = true;
                }

                _resultsProcessedInfo.Update(e);
            }

            if (queueFirstItem)
            {
                // Background priority lets input and rendering run first, which gives more events
                // the chance to merge into the same pending batch.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(() => ProcessQueuedPreprocessorResults(), DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher; it takes the pending batch and clears the
        /// field under the lock, so an event arriving afterwards queues a new callback.
        /// </summary>
        private void ProcessQueuedPreprocessorResults()
        {
            ResultsProcessedInfo resultsProcessedInfoCopy;
            lock (_resultsProcessedInfoLock)
            {
                resultsProcessedInfoCopy = _resultsProcessedInfo;
                _resultsProcessedInfo = null;
            }

            // The batch can already be gone because SearchModelOnSearchResultsCleared discards it
            // under the same lock.
            if (resultsProcessedInfoCopy != null)
            {
                IgnoredSearchFilters = resultsProcessedInfoCopy.IgnoredSearchFilters;
                SearchResults = resultsProcessedInfoCopy.SearchResults;
                // Keeps selected items still present in the new results and adds the ones to
                // reselect. Example: selection {A, B}, new results {B, C}, reselect {C} gives {B,
                // C}.
                SelectedSearchResults = new HashSet<ISearchResultDataWrapper>(
                    SelectedSearchResults.Intersect(SearchResults)
                        .Union(resultsProcessedInfoCopy.SearchResultsToReselect));
                // Called after the pending field was cleared, so the busy flag can drop to false
                // if neither model nor preprocessor is still working.
                UpdateIsSearchInProgress();
            }
        }

        private void _resultsPreprocessor_IsProcessingChanged(object sender, EventArgs e)
        {
            UpdateIsSearchInProgress();
        }

        /// <summary>
        /// A pending batch is discarded, but its reselect items are joined with the current
        /// selection so their ids survive into the preprocessor's next round.
        /// </summary>
        private void SearchModelOnSearchResultsCleared(object sender, EventArgs e)
        {
            ISet<ISearchResultDataWrapper> resultsToReselect = null;
            lock (_resultsProcessedInfoLock)
            {
                if (_resultsProcessedInfo != null)
                {
                    resultsToReselect = _resultsProcessedInfo.SearchResultsToReselect;
                    _resultsProcessedInfo = null;
                }
            }

            // Running preprocessing is cancelled before Clear so no batch from the old results
            // follows the reset.
            _resultsPreprocessor.Cancel();
            _resultsPreprocessor.Clear(SelectedSearchResults.Union(resultsToReselect ?? Enumerable.Empty<ISearchResultDataWrapper>()).Select(r => r.Id));
            // Selection is emptied only after its ids have been handed to Clear.
            ClearSelection();
        }

        /// <summary>
        /// Raw results from the model are not shown directly; they go through the preprocessor,
        /// which reports back via ResultsProcessed.
        /// </summary>
        private void SearchModelOnSearchResultsReady(object sender, SearchResultsReadyEventArgs e)
        {
            _resultsPreprocessor.AddResults(e.SearchResults);
        }

        private void ApplicationController_OnSystemInformationChangedEvent(object sender, SystemInformationChangeEventArgs e)
        {
            CameraSearch = _cameraSearchFactory();
        }

        private void GlobalViewSelection_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            CameraSearch = _cameraSearchFactory();
        }
        
        /// <summary>
        /// The time scope itself is not recalculated; the search reruns with the model's current
        /// range and items and a null definition list, and the change notification makes the view
        /// redraw the scope in the new zone.
        /// </summary>
        private void TimeZoneManager_OnTimeZoneChanged(object sender, EventArgs args)
        {
            TimeZone = _timeZoneManager.SelectedTimeZone;
            _searchModel.StartSearch(_searchModel.Scope.From, _searchModel.Scope.To, _searchModel.Scope.Items, null);
            OnPropertyChanged(nameof(SelectedTimeScope));
        }

        /// <summary>
        /// Each shown result is told its data changed, passing false where SearchResultsModified
        /// passes true.
        /// </summary>
        private void PrivacyMaskManagerOnRemovableMasksLiftedChanged(object sender, EventArgs e)
        {
            SearchResults.ForEach(i => i.SearchResultDataHasChanged(false));
        }

        /// <summary>
        /// Custom does not change the scope itself; it opens the custom interval popup and
        /// remembers the prior duration. Any other duration, including null, recomputes the time
        /// scope in the current time zone and pushes it to the model when it is not null.
        /// </summary>
        private void HandleSelectedDurationChanged(ScopeDuration previousDuration, ScopeDuration duration)
        {
            if (previousDuration == ScopeDuration.Custom && _durationWhenCustomIntervalOpened == duration)
            {
                // Spinner popup was closed and duration was reset to what it has been before the custom selection so nothing to do
                return;
            }

            // Any duration other than Custom, null included, replaces the time scope; the model is
            // updated only for a non-null scope, since UpdateSearchScopeInModel returns early on
            // null.
            if (!Equals(ScopeDuration.Custom, duration))
            {
                SelectedTimeScope = duration == null ? null : duration.ToTimeScope(TimeZone);
                UpdateSearchScopeInModel(_searchModel, SelectedCameras, SelectedTimeScope, duration, true);
            }
            else // Custom duration selected
            {
                // Save what value we had before custom spinner popup is shown to be able to restore if Cancel is pressed
                _durationWhenCustomIntervalOpened = previousDuration;
                CustomIntervalOpen = true; // Open custom date/time spinner
            }
        }

        public TimeZoneInfo TimeZone
        {
            get => _timeZone;
            set => SetProperty(ref _timeZone, value);
        }

        /// <summary>
        /// The handler runs even when the value is unchanged, because the result of SetProperty is
        /// ignored; choosing the same relative duration again therefore recomputes the time scope
        /// from the current time.
        /// </summary>
        public ScopeDuration SelectedDuration
        {
            get => _selectedDuration;
            set
            {
                var previousDuration = _selectedDuration;
                SetProperty(ref _selectedDuration, value);
                ScopeDropDownOpen = false; // Close dropdown if an item has been selected

                HandleSelectedDurationChanged(previousDuration, value);
            }
        }

        public bool ScopeDropDownOpen
        {
            get => _scopeDropDownOpen;
            set => SetProperty(ref _scopeDropDownOpen, value);
        }

        /// <summary>
        /// The Set branch of CustomPickerResult pushes whatever this currently holds to the model,
        /// so the custom range must already be in this scope when Set arrives.
        /// </summary>
        public ITimeScope SelectedTimeScope
        {
            get => _selectedTimeScope;
            set => SetProperty(ref _selectedTimeScope, value);
        }

        /// <summary>
        /// Worked case: Last24h is selected and the user picks Custom, so the saved duration is
        /// Last24h and the popup opens. Cancel closes it, this setter assigns SelectedDuration =
        /// Last24h, HandleSelectedDurationChanged sees previous Custom equal to the saved value and
        /// returns early, and the saved duration is then cleared.
        /// </summary>
        public bool CustomIntervalOpen
        {
            get => _customIntervalOpen;
            set
            {
                var changed = SetProperty(ref _customIntervalOpen, value);

                if (changed && !_customIntervalOpen
                            && _durationWhenCustomIntervalOpened != null)
                {
                    // This is custom interval popup has been closed but not with the Ok button
                    // Revert to previously selected Scope duration
                    SelectedDuration = _durationWhenCustomIntervalOpened;
                    _durationWhenCustomIntervalOpened = null;
                }
            }
        }

        /// <summary>
        /// Reacts only when the value changes, so Set assigned twice in a row does nothing the
        /// second time.
        /// </summary>
        public FromToTimePickerResult CustomPickerResult
        {
            get => _customPickerResult;
            set
            {
                if (SetProperty(ref _customPickerResult, value))
                {
                    switch (_customPickerResult)
                    {
                        case FromToTimePickerResult.Set:
                            OnPropertyChanged(nameof(SelectedTimeScope));

                            // Cleared before the popup is closed so the CustomIntervalOpen setter
                            // does not revert to the earlier duration after a successful Set.
                            _durationWhenCustomIntervalOpened = null;
                            CustomIntervalOpen = false;
                            UpdateSearchScopeInModel(_searchModel, SelectedCameras, SelectedTimeScope, SelectedDuration, true);
                            break;
                        case FromToTimePickerResult.Cancel:
                            CustomIntervalOpen = false;
                            break;
                    }
                }
            }
        }

        public CameraSearchViewModel CameraSearch
        {
            get => __cameraSearch;
            private set => SetProperty(ref __cameraSearch, value);
        }

        public ISearchResultsViewModel ResultsViewModel { get; }
        /// <summary>
        /// Set once in the constructor from the device-count option.
        /// </summary>
        public int MaxCameraCount { get; }

        [NotNull] public IWorkroom Workroom { get; }
        /// <summary>
        /// Resolved through the workroom's window manager on every access.
        /// </summary>
        [NotNull] public IControllerManager ControllerManager => Workroom.WindowManager.ControllerManager;
        [CanBeNull] public ISmartMapControlFactory SmartMapControlFactory { get; }

        public ISearchDefinitionViewModel InEditSearchDefinition
        {
            get => _inEditSearchDefinition;
            set => SetProperty(ref _inEditSearchDefinition, value);
        }

        public DelegateCommand AddCriteriaCommand { get; }
        public DelegateCommand RemoveCriteriaCommand { get; }
        public DelegateCommand EditCriteriaCommand { get; }
        public DelegateCommand RemoveSelectedCameraCommand { get; }
        public DelegateCommand ClearSelectedCamerasCommand { get; }

        /// <summary>
        /// The model creates the definition, which is wrapped and listed; the editor opens on it
        /// only when it has no filter values yet, its category offers filters, and no other
        /// definition is being edited.
        /// </summary>
        private void AddSearchCriteria(SearchFilterCategory searchFilterCategory)
        {
            if (searchFilterCategory != null)
            {
                var searchDefinitionWrapper = _searchModel.CreateDefinition(searchFilterCategory, true);
                var searchDefinition = CreateSearchDefinitionViewModel(Workroom, searchDefinitionWrapper);
                SearchDefinitions.Add(searchDefinition);

                if (!searchDefinitionWrapper.SearchDefinition.SearchCriteria.AllFilterValues.Any()
                    && searchDefinitionWrapper.SearchAttributeCategory.Filters.Any()
                    && InEditSearchDefinition == null)
                {
                    InEditSearchDefinition = searchDefinition;
                }

                if (SearchTemplateManager.ActiveSearchTemplate != null)
                {
                    ActiveSearchTemplateModified = true;
                }
                // The preprocessor is told the effective count, never less than one, so it can
                // combine results across definitions.
                _resultsPreprocessor.SearchDefinitionCount = GetSearchDefinitionCount();

                OnPropertyChanged(nameof(SearchDefinitions));
            }
        }

        /// <summary>
        /// The FilterValueModified subscription made here is removed in RemoveSearchCriteria before
        /// the view model is disposed.
        /// </summary>
        private ISearchDefinitionViewModel CreateSearchDefinitionViewModel(IWorkroom workroom, ISearchDefinitionWrapper definition)
        {
            var vm = new SearchDefinitionViewModel(workroom, definition, definition.SearchAttributeCategory.Name);
            vm.FilterValueModified += SearchDefinitionViewModelOnFilterValueModified;
            return vm;
        }

        /// <summary>
        /// Selected results produced by this definition are dropped first, then the view model is
        /// unhooked, removed from the list and the model, and disposed. Example: two definitions
        /// joined with Or; removing one makes the count 1, the combine type resets to And, and that
        /// property clears the selection and restarts the search. Removing the last definition does
        /// the same, because the count never falls below 1.
        /// </summary>
        private void RemoveSearchCriteria(ISearchDefinitionViewModel searchDefinitionViewModel)
        {
            if (searchDefinitionViewModel != null)
            {
                ISearchDefinitionWrapper definitionWrapper = searchDefinitionViewModel.SearchDefinitionWrapper;
                RemoveSelectedSearchResults(r => r.HasSearchResultFromSearchDefinition(definitionWrapper));

                searchDefinitionViewModel.FilterValueModified -= SearchDefinitionViewModelOnFilterValueModified;
                SearchDefinitions.Remove(searchDefinitionViewModel);

                _searchModel.RemoveDefinition(searchDefinitionViewModel.SearchDefinitionWrapper);
                searchDefinitionViewModel.Dispose();
                
                if (SearchTemplateManager.ActiveSearchTemplate != null)
                {
                    ActiveSearchTemplateModified = true;
                }

                var searchDefinitionCount = GetSearchDefinitionCount();
                _resultsPreprocessor.SearchDefinitionCount = searchDefinitionCount;
                if (searchDefinitionCount == 1)
                {
                    SearchResultCombineType = DefaultSearchResultCombineType;
                }

                OnPropertyChanged(nameof(SearchDefinitions));
            }
        }

        /// <summary>
        /// Builds a new set with the items the predicate rejects, so the setter sees a new
        /// reference and notifies.
        /// </summary>
        private void RemoveSelectedSearchResults(Predicate<ISearchResultDataWrapper> removeCondition)
        {
            var newSelectedSearchResults = new HashSet<ISearchResultDataWrapper>();
            foreach (var selectedSearchResult in SelectedSearchResults)
            {
                if (!removeCondition(selectedSearchResult))
                {
                    newSelectedSearchResults.Add(selectedSearchResult);
                }
            }

            SelectedSearchResults = newSelectedSearchResults;
        }

        private void SearchDefinitionViewModelOnFilterValueModified(object sender, EventArgs e)
        {
            if (SearchTemplateManager.ActiveSearchTemplate != null)
            {
                ActiveSearchTemplateModified = true;
            }
        }

        /// <summary>
        /// New ids count against the room left under the cap; ids already selected, or repeated in
        /// the input, are skipped. Example: cap 50, 48 selected, 5 incoming of which 1 is already
        /// selected: 2 are added, 2 exceed, and the warning reports 2 cameras and the limit of 50.
        /// </summary>
        internal void AddSelectedCameras(IEnumerable<Camera> selectedCameras)
        {
            if (selectedCameras == null)
            {
                return;
            }

            int initialMaxCameraCount;
            // A cap of zero or below is handled as no limit.
            if (MaxCameraCount <= 0)
            {
                initialMaxCameraCount = int.MaxValue;
            }
            else
            {
                initialMaxCameraCount = MaxCameraCount - SelectedCameras.Count;
            }

            int newSelectedCameraCount = 0;
            int exceededCameraCount = 0;
            var selectedCameraDic =
                SelectedCameras.ToDictionary(c => c.Id, c => c);

            foreach (var camera in selectedCameras)
            {
                if (!selectedCameraDic.ContainsKey(camera.DeviceId))
                {
                    if (newSelectedCameraCount < initialMaxCameraCount)
                    {
                        selectedCameraDic.Add(camera.DeviceId, new SelectedCamera(camera.DeviceId, camera.Name));
                        newSelectedCameraCount++;
                    }
                    else
                    {
                        exceededCameraCount++;
                    }
                }
            }

            // The scope is pushed and the template flagged only when at least one camera was
            // actually added.
            if (newSelectedCameraCount > 0)
            {
                // Sort by camera name 
                // Add/Remove in sorted order triggers flickering of the search results
                // so we sort and replace the entire collection
                var newSelectedCameraCollection = selectedCameraDic.Values.OrderBy(x => x.CameraName, new NumericStringSortComparer());
                SelectedCameras.Clear();
                SelectedCameras.AddRange(newSelectedCameraCollection, System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
                UpdateSearchScopeInModel(_searchModel, SelectedCameras, SelectedTimeScope, SelectedDuration, true);
                if (SearchTemplateManager.ActiveSearchTemplate != null)
                {
                    ActiveSearchTemplateModified = true;
                }
            }

            // The warning needs a message box service; without one, cameras over the cap are
            // dropped silently.
            if (_msgBoxService != null && exceededCameraCount > 0)
            {
                var message = exceededCameraCount == 1
                    ? string.Format(CultureInfo.CurrentCulture, Strings.AddCameraWarningMaxReachedSingle, MaxCameraCount)
                    : string.Format(CultureInfo.CurrentCulture, Strings.AddCameraWarningMaxReachedMultiple, exceededCameraCount, MaxCameraCount);

                _msgBoxService.Show(message, Strings.AddCameraWarningTitle);
            }
        }

        /// <summary>
        /// Selected results are removed when their item's FQID object id equals the camera's id,
        /// before the reduced scope goes to the model.
        /// </summary>
        private void RemoveSelectedCamera(ISelectedCamera selectedCamera)
        {
            if (selectedCamera != null)
            {
                SelectedCameras.Remove(selectedCamera);
                RemoveSelectedSearchResults(r => r.Item.FQID.ObjectId == selectedCamera.Id);

                UpdateSearchScopeInModel(_searchModel, SelectedCameras, SelectedTimeScope, SelectedDuration, true);
                if (SearchTemplateManager.ActiveSearchTemplate != null)
                {
                    ActiveSearchTemplateModified = true;
                }
            }
        }

        /// <summary>
        /// Restores in layers: time scope and duration, saved cameras, saved definitions, then an
        /// active template that replaces combine type, cameras and scope, then a stored template
        /// with its dirty flag, then the partial-results flag. Last, view models are built for
        /// every model definition and the scope is pushed without marking the template modified.
        /// </summary>
        private void InitSearchModel(CentralizedSearchState centralizedSearchState)
        {
            if (centralizedSearchState.FromTimeUtc is { } fromTimeUtc && centralizedSearchState.ToTimeUtc is { } toTimeUtc)
            {
                SelectedTimeScope = new TimeScope(fromTimeUtc, toTimeUtc);
                // Writing the field skips the SelectedDuration setter, which would recompute the
                // scope, push it to the model or open the custom popup; stored times without a
                // duration type count as Custom.
                _selectedDuration = (centralizedSearchState.ScopeDurationType is { } scopeDurationType) ? ScopeDuration.Parse(scopeDurationType) : ScopeDuration.Custom;
            }
            else
            {
                // With no stored range, the default duration is turned into a time scope in the
                // current time zone.
                _selectedDuration = ScopeDuration.DefaultScopeDuration;
                SelectedTimeScope = _selectedDuration.ToTimeScope(TimeZone);
            }

            // Ids unknown to the server configuration are skipped, and the loop stops when the
            // list reaches MaxCameraCount.
            if (centralizedSearchState.SelectedCameraIds != null)
            {
                foreach (var cameraId in centralizedSearchState.SelectedCameraIds)
                {
                    var camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(cameraId);
                    if (camera != null)
                    {
                        SelectedCameras.Add(new SelectedCamera(camera.DeviceId, camera.Name));
                        if (SelectedCameras.Count >= MaxCameraCount)
                        {
                            break;
                        }
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(centralizedSearchState.SelectedSearchDefinitions))
            {
                // Only the combine type is used here; assigning it through the property means a
                // value other than And also clears the selection and restarts the search.
                var (combineType, _) = _searchModel.Deserialize(centralizedSearchState.SelectedSearchDefinitions, false, false, true, TimeZone);
                SearchResultCombineType = combineType;
            }

            if (SearchTemplateManager.ActiveSearchTemplate != null)
            {
                var (combineType, _) = _searchModel.Deserialize(SearchTemplateManager.ActiveSearchTemplate.SearchQuery, true, true, true, TimeZone);
                SearchResultCombineType = combineType;

                // The template's scope replaces the cameras and time range restored above, again
                // capped at MaxCameraCount.
                SelectedCameras.Clear();
                SelectedTimeScope = new TimeScope(_searchModel.Scope.From, _searchModel.Scope.To);
                _selectedDuration = _searchModel.Scope.ScopeDuration;
                foreach (Item item in _searchModel.Scope.Items)
                {
                    Device camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(item.FQID.ObjectId);
                    if (camera != null)
                    {
                        SelectedCameras.Add(new SelectedCamera(camera.DeviceId, camera.Name));
                        if (SelectedCameras.Count >= MaxCameraCount)
                        {
                            break;
                        }
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(centralizedSearchState.SelectedSearchTemplate))
            {
                var searchTemplate = new SearchTemplate(centralizedSearchState.SelectedSearchTemplate);
                SearchTemplateManager.LoadSearchTemplate(searchTemplate, true);
                // Overwrites any modified flag raised by the assignments above; a missing dirty
                // flag counts as not modified.
                ActiveSearchTemplateModified = centralizedSearchState.SelectedSearchTemplateDirty ?? false;
            }

            if (centralizedSearchState.ShowPartialResults.HasValue)
            {
                ShowPartialResults = centralizedSearchState.ShowPartialResults.Value;
            }

            // Covers every definition now in the model, whether it came from saved state or from a
            // template.
            foreach (var searchDefinitionWrapper in _searchModel.SearchDefinitions)
            {
                var searchDefinition = CreateSearchDefinitionViewModel(Workroom, searchDefinitionWrapper);
                SearchDefinitions.Add(searchDefinition);
            }

            _resultsPreprocessor.SearchDefinitionCount = GetSearchDefinitionCount();
            // False here, so restoring a scope never marks the active template as modified.
            UpdateSearchScopeInModel(_searchModel, SelectedCameras, SelectedTimeScope, SelectedDuration, false);
        }

        /// <summary>
        /// Never below 1. Example: with no definitions it returns 1, with three it returns 3.
        /// </summary>
        private int GetSearchDefinitionCount()
        {
            return Math.Max(1, SearchDefinitions.Count);
        }

        public bool IsSearchInProgress
        {
            get => _isSearchInProgress;
            private set => SetProperty(ref _isSearchInProgress, value);
        }

        /// <summary>
        /// Busy while the model searches, the preprocessor works, or a processed batch still waits
        /// for the dispatcher.
        /// </summary>
        private void UpdateIsSearchInProgress()
        {
            bool isSearchInProgress;
            lock (_resultsProcessedInfoLock)
            {
                isSearchInProgress = _searchModel.IsSearchInProgress || _resultsPreprocessor.IsProcessing || _resultsProcessedInfo != null;
            }

            IsSearchInProgress = isSearchInProgress;

            // Once everything is idle, the preprocessor stops holding ids to reselect, so later
            // results do not bring back an old selection.
            if (!isSearchInProgress)
            {
                _resultsPreprocessor.SetResultsToReselect(Enumerable.Empty<Guid>());
            }
        }

        #region Implementation of ISearchViewModel

        /// <summary>
        /// Each changed item is notified first, then the preprocessor re-evaluates and raises its
        /// processed event with the updated data.
        /// </summary>
        public void SearchResultsModified(IEnumerable<ISearchResultDataWrapper> range)
        {
            foreach (var item in range)
            {
                item.SearchResultDataHasChanged(true);
            }

            _resultsPreprocessor.EvaluateResultsProcessedEvent(true);
        }

        /// <summary>
        /// Reuses the model's current time range and items; a null definition list is passed
        /// through as null.
        /// </summary>
        public void StartSearch(IEnumerable<ISearchDefinitionViewModel> searchDefinitions)
        {
            _searchModel.StartSearch(
                _searchModel.Scope.From,
                _searchModel.Scope.To,
                _searchModel.Scope.Items,
                searchDefinitions?.Select(vm => vm.SearchDefinitionWrapper));
        }

        public IReadOnlyList<ISearchResultDataWrapper> SearchResults
        {
            get => _searchResults;
            set => SetProperty(ref _searchResults, value);
        }

        public IReadOnlyCollection<SearchFilter> IgnoredSearchFilters
        {
            get => _ignoredSearchFilters;
            set => SetProperty(ref _ignoredSearchFilters, value);
        }

        public ISearchResultDataWrapper FocussedSearchResult
        {
            get => _focussedSearchResult;
            set
            {
                if (SetProperty(ref _focussedSearchResult, value))
                {
                    _logger.LogDebug("SearchViewModel.FocussedSearchResult has changed to: {FocussedSearchResultId}",
                        _focussedSearchResult?.Id);
                }
            }
        }

        /// <summary>
        /// Because SelectedSearchResultsSorted is derived from this set, a change also raises a
        /// notification for it.
        /// </summary>
        public ISet<ISearchResultDataWrapper> SelectedSearchResults
        {
            get => _selectedSearchResults;
            private set
            {
                if (SetProperty(ref _selectedSearchResults, value))
                {
                    OnPropertyChanged(nameof(SelectedSearchResultsSorted));
                    _logger.LogDebug("SearchViewModel.SelectedSearchResults.Count has changed to: {SelectedSearchResultsCount}",
                        _selectedSearchResults?.Count);
                }
            }
        }

        /// <summary>
        /// Builds a new set on every read from a copy sorted with the preprocessor's comparer.
        /// </summary>
        public ISet<ISearchResultDataWrapper> SelectedSearchResultsSorted
        {
            get
            {
                if (_resultsPreprocessor.Comparer != null)
                {
                    var sortedSelectedSearchResults = new List<ISearchResultDataWrapper>(_selectedSearchResults);
                    sortedSelectedSearchResults.Sort(_resultsPreprocessor.Comparer);
                    return new HashSet<ISearchResultDataWrapper>(sortedSelectedSearchResults);
                }

                // Not initialized, might be because we are not shown so no search has been started
                return _selectedSearchResults;
            }
        }

        /// <summary>
        /// Maps the chosen order to a local comparer and to a server-side sort order; Relevance
        /// asks the server for newest event time first, and unknown values fall back to trigger
        /// time descending.
        /// </summary>
        public void ChangeSorting(SearchOrderResultsByEnum sorting)
        {
            IComparer<ISearchResultDataWrapper> comparer;

            switch (sorting)
            {
                case SearchOrderResultsByEnum.Relevance:
                    comparer = new RelevanceComparer();
                    _searchModel.SortOrder = SearchSortOrder.NewestEventTime;
                    break;
                case SearchOrderResultsByEnum.OldestFirst:
                    comparer = new BeginTimeWithPaddingComparer(false);
                    _searchModel.SortOrder = SearchSortOrder.OldestStartTime;
                    break;
                case SearchOrderResultsByEnum.NewestFirst:
                    comparer = new BeginTimeWithPaddingComparer(true);
                    _searchModel.SortOrder = SearchSortOrder.NewestStartTime;
                    break;
                case SearchOrderResultsByEnum.TriggerTimeAscending:
                    comparer = new TriggerTimeComparer(true);
                    _searchModel.SortOrder = SearchSortOrder.OldestEventTime;
                    break;
                case SearchOrderResultsByEnum.TriggerTimeDescending:
                default:
                    comparer = new TriggerTimeComparer(false);
                    _searchModel.SortOrder = SearchSortOrder.NewestEventTime;
                    break;
            }

            // The comparer is handed to the preprocessor, which also supplies it to
            // SelectedSearchResultsSorted.
            _resultsPreprocessor.Comparer = comparer;

            // The focused item is announced again later on the dispatcher, so listeners re-read it
            // once the current work has finished.
            if (FocussedSearchResult != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    OnPropertyChanged(nameof(FocussedSearchResult));
                }));
            }
        }

        public void ClearSelection()
        {
            SelectedSearchResults = new HashSet<ISearchResultDataWrapper>();
        }

        /// <summary>
        /// Removals are applied before additions, so an item listed in both ends up selected; a
        /// null list counts as empty.
        /// </summary>
        public void OnSearchResultsSelectionChangedByUser(IReadOnlyCollection<ISearchResultDataWrapper> addedToSelection, IReadOnlyCollection<ISearchResultDataWrapper> removedFromSelection)
        {
            var newSelectedSearchResults = new HashSet<ISearchResultDataWrapper>(SelectedSearchResults);

            foreach (var item in removedFromSelection ?? Enumerable.Empty<ISearchResultDataWrapper>())
            {
                newSelectedSearchResults.Remove(item);
            }

            foreach (var item in addedToSelection ?? Enumerable.Empty<ISearchResultDataWrapper>())
            {
                newSelectedSearchResults.Add(item);
            }

            SelectedSearchResults = newSelectedSearchResults;
        }

        public void DeactivateView()
        {
            Inactive = true;
        }

        public void ReactivateView()
        {
            Inactive = false;
        }

        public bool Inactive
        {
            get { return _inactive; }
            set { SetProperty(ref _inactive, value); } 
        }
        private bool _inactive;

        /// <summary>
        /// Example: with partial results off and a partial result focused, focus moves to
        /// _focussedHiddenSearchResult and becomes null; turning them on again restores that item
        /// unless something else gained focus meanwhile.
        /// </summary>
        private void HandleFocusedSearchResult()
        {
            if (ShowPartialResults)
            {
                FocussedSearchResult = FocussedSearchResult ?? _focussedHiddenSearchResult;
                _focussedHiddenSearchResult = null;
            }
            else                
            {
                if (FocussedSearchResult != null && FocussedSearchResult.IsPartialResult)
                {
                    _focussedHiddenSearchResult = FocussedSearchResult;
                    FocussedSearchResult = null;
                }
            }
        }

        /// <summary>
        /// A null time scope leaves the model untouched and tracks no telemetry. Otherwise the
        /// duration text and camera count are tracked, each camera id is resolved to a platform
        /// camera item, and the template is flagged only when asked to and the model reports that
        /// the scope really changed.
        /// </summary>
        private void UpdateSearchScopeInModel(ISearchModel searchModel, IEnumerable<ISelectedCamera> selectedCameras, ITimeScope timeScope, ScopeDuration scopeDuration, bool checkActiveSearchTemplateForChanges)
        {
            if (timeScope == null)
            {
                return;
            }

            // Track telemetry of scope changes
            var telemetry = new Dictionary<string, string>
            {
                { @"Scope duration type", scopeDuration?.ScopeDisplayText ?? @"unknown" },
                { @"Camera count", selectedCameras?.Count().ToString(CultureInfo.InvariantCulture) ?? @"unknown" }
            };
            ClientControl.Instance.TelemetryClient.TrackEvent(@"Search scope changed", telemetry);

            var cameras = new List<Item>();
            foreach (var selectedCamera in selectedCameras)
            {
                cameras.Add(VideoOS.Platform.Configuration.Instance.GetItem(selectedCamera.Id, Kind.Camera));
            }

            // UpdateScope returns whether anything differed, so pushing an identical scope does
            // not mark the template modified.
            var scopeChanged = searchModel.Scope.UpdateScope(scopeDuration, timeScope.From, timeScope.To, cameras);
            if (checkActiveSearchTemplateForChanges && scopeChanged && SearchTemplateManager.ActiveSearchTemplate != null)
            {
                ActiveSearchTemplateModified = true;
            }
        }

        #endregion

        #region ISearchModel handling

        private void Model_ErrorOccurred(object sender, ErrorEventArgs e)
        {
            DisplayErrorOnNotificationArea(e);
        }

        /// <summary>
        /// A null search error shows nothing. For other errors the first matching type decides the
        /// text and a message id made of the type's full name plus details, so repeats of the same
        /// error share one id; a Warning error type shows as a warning and anything else as an
        /// error. Example: a server-not-available error for server S1 gets the id "&lt;full type
        /// name&gt;_S1".
        /// </summary>
        private void DisplayErrorOnNotificationArea(ErrorEventArgs errorEventArgs)
        {
            if (ControllerManager == null)
            {
                throw new InvalidOperationException("You must call Initialize() first");
            }

            // Generate unique MessageId (used by the message toast framework inside our client)
            var errorEventArgsSearchError = errorEventArgs.SearchErrorWrapper.SearchError;
            if (errorEventArgsSearchError != null)
            {
                var categoryName = errorEventArgs.SearchErrorWrapper.CategoryName;
                if (errorEventArgsSearchError is InvalidFilterSearchError invalidFilterSearchError)
                {
                    var messageId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", invalidFilterSearchError.GetType().FullName, invalidFilterSearchError.FilterValue ?? string.Empty, invalidFilterSearchError.FilterName ?? string.Empty);
                    var text = string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageInvalidCriterionValue, invalidFilterSearchError.FilterValue, invalidFilterSearchError.FilterName);
                    var type = errorEventArgsSearchError.ErrorType == SearchErrorType.Warning
                        ? Application.Controllers.MessageType.Warning
                        : Application.Controllers.MessageType.Error;
                    ControllerManager.ClientMessageController.AddMessage(text, Application.Controllers.ClientMessagePriority.Normal, messageId, type);
                }
                else if (errorEventArgsSearchError is ServerNotAvailableSearchError serverNotAvailableSearchError)
                {
                    var messageId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", serverNotAvailableSearchError.GetType().FullName, serverNotAvailableSearchError.ServerName ?? string.Empty);
                    var text = string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageServerNotAvailable, serverNotAvailableSearchError.ServerName);
                    var type = errorEventArgsSearchError.ErrorType == SearchErrorType.Warning
                        ? Application.Controllers.MessageType.Warning
                        : Application.Controllers.MessageType.Error;
                    ControllerManager.ClientMessageController.AddMessage(text, Application.Controllers.ClientMessagePriority.Normal, messageId, type);
                }
                else if (errorEventArgsSearchError is UnauthorizedDeviceAccessSearchError unauthorizedDeviceAccessSearchError)
                {
                    var messageId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", unauthorizedDeviceAccessSearchError.GetType().FullName, unauthorizedDeviceAccessSearchError.DeviceName ?? string.Empty);
                    var text = string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageUnauthorizedDeviceAccess, unauthorizedDeviceAccessSearchError.DeviceName);
                    var type = errorEventArgsSearchError.ErrorType == SearchErrorType.Warning
                        ? Application.Controllers.MessageType.Warning
                        : Application.Controllers.MessageType.Error;
                    ControllerManager.ClientMessageController.AddMessage(text, Application.Controllers.ClientMessagePriority.Normal, messageId, type);
                }
                else if (errorEventArgsSearchError is NoItemsSupportedSearchError noItemsSupportedSearchError)
                {
                    var messageId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", noItemsSupportedSearchError.GetType().FullName, categoryName);
                    var text = string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageNoItemsSupported, categoryName);
                    var type = errorEventArgsSearchError.ErrorType == SearchErrorType.Warning
                        ? Application.Controllers.MessageType.Warning
                        : Application.Controllers.MessageType.Error;
                    ControllerManager.ClientMessageController.AddMessage(text, Application.Controllers.ClientMessagePriority.Normal, messageId, type);
                }
                else if (errorEventArgsSearchError is DeviceSearchError deviceSearchError)
                {
                    var messageId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", deviceSearchError.GetType().FullName, deviceSearchError.DeviceName);
                    var text = string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageDeviceError, deviceSearchError.DeviceName);
                    var type = errorEventArgsSearchError.ErrorType == SearchErrorType.Warning
                        ? Application.Controllers.MessageType.Warning
                        : Application.Controllers.MessageType.Error;
                    ControllerManager.ClientMessageController.AddMessage(text, Application.Controllers.ClientMessagePriority.Normal, messageId, type);
                }
                else if (errorEventArgsSearchError is UnknownSearchError unknownSearchError)
                {
                    // A missing exception or message becomes an empty string, so the id still has
                    // a stable form.
                    var messageId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", unknownSearchError.GetType().FullName, (unknownSearchError.Exception == null) || (unknownSearchError.Exception.Message == null) ? string.Empty : unknownSearchError.Exception.Message);
                    var text = ResolveUnknownErrorText();
                    var type = errorEventArgsSearchError.ErrorType == SearchErrorType.Warning
                        ? Application.Controllers.MessageType.Warning
                        : Application.Controllers.MessageType.Error;
                    ControllerManager.ClientMessageController.AddMessage(text, Application.Controllers.ClientMessagePriority.Normal, messageId, type);
                }
                else if (errorEventArgsSearchError is CustomSearchError customSearchError)
                {
                    // The display message is preferred for the id and the raw message used when it
                    // is null; the error type is appended so a warning and an error with the same
                    // text stay apart.
                    var messageId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", customSearchError.GetType().FullName, customSearchError.DisplayMessage ?? customSearchError.Message, customSearchError.ErrorType.ToString());
                    var text = customSearchError.Message;
                    var type = errorEventArgsSearchError.ErrorType == SearchErrorType.Warning
                        ? Application.Controllers.MessageType.Warning
                        : Application.Controllers.MessageType.Error;
                    ControllerManager.ClientMessageController.AddMessage(text, Application.Controllers.ClientMessagePriority.Normal, messageId, type);
                }
                else if (errorEventArgsSearchError is DuplicateResultError duplicateResultError)
                {
                    var messageId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", duplicateResultError.GetType().FullName, errorEventArgs.SearchErrorWrapper.CategoryName, duplicateResultError.ErrorType.ToString());
                    var text = errorEventArgsSearchError.Message;
                    var type = errorEventArgsSearchError.ErrorType == SearchErrorType.Warning
                        ? Application.Controllers.MessageType.Warning
                        : Application.Controllers.MessageType.Error;
                    ControllerManager.ClientMessageController.AddMessage(text, Application.Controllers.ClientMessagePriority.Normal, messageId, type);
                }
                else
                {
                    var messageId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", errorEventArgsSearchError.GetType().FullName, errorEventArgsSearchError.Message ?? string.Empty);
                    var text = string.Format(CultureInfo.CurrentCulture, ResolveUnknownErrorText());
                    var type = errorEventArgsSearchError.ErrorType == SearchErrorType.Warning
                        ? Application.Controllers.MessageType.Warning
                        : Application.Controllers.MessageType.Error;
                    ControllerManager.ClientMessageController.AddMessage(text, Application.Controllers.ClientMessagePriority.Normal, messageId, type);
                }
            }
        }

        /// <summary>
        /// The unknown-error text depends on whether logging is enabled in the client options.
        /// </summary>
        private string ResolveUnknownErrorText()
        {
            EnumOption logOption =
                (EnumOption)ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.LoggingEnabled);
            return (OptionEnabled)logOption.Value == OptionEnabled.Enabled
                ? Strings.ErrorMessageUnknownErrorLoggingEnabled
                : Strings.ErrorMessageUnknownErrorLoggingDisabled;
        }

        private void Model_IsSearchInProgressChanged(object sender, EventArgs e)
        {
            // Now we can indicate when we are truly done by, among other things, not showing spinner
            if (!_searchModel.IsSearchInProgress && _resultsPreprocessor.IsProcessing)
            {
                _resultsPreprocessor.EvaluateResultsProcessedEvent(false);
            }

            // Called even when no re-evaluation was forced, so the busy flag follows every change
            // in the model's progress.
            UpdateIsSearchInProgress();
        }

        #endregion

        #region Implementation of IDisposable

        private bool _disposed;

        /// <summary>
        /// Runs once and only when called with disposing true. Application events are unhooked
        /// first, then criteria are removed while the model is still live, the model is unhooked
        /// and disposed, selection and results are emptied, and the results view model, time zone
        /// manager and privacy mask manager are released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }
            _disposed = true;

            ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_OnSystemInformationChangedEvent;
            ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItemChanged -= GlobalViewSelection_SelectedViewItemChanged;

            // Iterates a copy because RemoveSearchCriteria removes each definition from
            // SearchDefinitions during the loop.
            foreach (var searchDefinition in SearchDefinitions.ToList())
            {
                RemoveSearchCriteria(searchDefinition);
            }

            _inEditSearchDefinition?.Dispose();

            _searchModel.ErrorOccurred -= Model_ErrorOccurred;
            _searchModel.IsSearchInProgressChanged -= Model_IsSearchInProgressChanged;
            _searchModel.SearchResultsReady -= SearchModelOnSearchResultsReady;
            _searchModel.SearchResultsCleared -= SearchModelOnSearchResultsCleared;
            _searchModel.Dispose();

            SelectedSearchResults = new HashSet<ISearchResultDataWrapper>();

            // Preprocessor events are detached before Clear so the reset cannot feed results back
            // into this instance.
            _resultsPreprocessor.ResultsProcessed -= _resultsPreprocessor_ResultsProcessed;
            _resultsPreprocessor.IsProcessingChanged -= _resultsPreprocessor_IsProcessingChanged;
            _resultsPreprocessor.Clear(Enumerable.Empty<Guid>());

            SearchResults = new ReadOnlyCollection<ISearchResultDataWrapper>(new List<ISearchResultDataWrapper>());

            ResultsViewModel.Dispose();

            if (_timeZoneManager != null)
            {
                _timeZoneManager.TimeZoneChanged -= TimeZoneManager_OnTimeZoneChanged;
            }

            _privacyMaskManager.RemovableMasksLiftedChanged -= PrivacyMaskManagerOnRemovableMasksLiftedChanged;
        }

        /// <summary>
        /// Suppresses finalization after disposing, as the standard dispose pattern does.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
