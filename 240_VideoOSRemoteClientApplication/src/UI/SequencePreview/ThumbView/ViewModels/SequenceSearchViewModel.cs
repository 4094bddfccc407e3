/*
 * Runs a sequence search over a set of chosen cameras inside a chosen time scope, and keeps the
 * bindable state for that search view. Changes to the scope, the selected cameras, the search
 * type, the time zone or the start time all end in a call to RestartSearch. The actual retrieval
 * is handed to the selected ISequenceSearchType. The Custom scope is driven by a from-to picker
 * through the OpenCustomInterval and CustomPickerResult properties, which call into each other.
 * GetState and ApplyState copy the selections to and from a SequencePreviewState. Dispose disposes
 * every search type and detaches from the time zone manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Timers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.MouseOverHelpers;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels.SequenceSearchViewModels;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.UI.Common;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Data;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ViewModels;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.UI.PlaybackPreview.ThumbView.ViewModels;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.UI.SequencePreview.resources;
using VideoOS.RemoteClient.Application.UI.PlaybackPreview.ThumbView.MouseOverHelpers;
using VideoOS.UI.Common.WPF.Utils.DateTimePicker;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    /// <summary>
    /// Search mode for one ThumbViewer, built on SearchModeBase and exposed through ISearchMode.
    /// </summary>
    public class SequenceSearchViewModel : SearchModeBase, ISearchMode, IDisposable
    {
        /// <summary>
        /// Used as the owner window for message boxes and as the condition for restarting the
        /// search when the search type changes. It is set to null on dispose.
        /// </summary>
        private ThumbViewer _viewer;

        // Scopes
        private List<SequenceSearchScope> _scopes = new List<SequenceSearchScope>();
        /// <summary>
        /// Starts as the Today scope. SetCurrentScope changes it with notification, while
        /// ApplyState assigns it directly without notification or restart.
        /// </summary>
        private SequenceSearchScope _currentScope;

        // Sequence search type
        private List<ISequenceSearchType> _sequenceSearchTypes = new List<ISequenceSearchType>();
        /// <summary>
        /// Null until the first assignment, and the setter treats that first null-to-value change
        /// as the initial load.
        /// </summary>
        private ISequenceSearchType _selectedSequenceSearchType;

        // Time on thumb preview
        private DateTime _startTime = DateTime.MinValue;

        // Timezones
        private TimeZoneManager _timeZoneManager;

        // Scopes
        private string _scopeToolTip = null;
        /// <summary>
        /// True only while the current scope is Custom and its range text is shown;
        /// UpdateCustomScopeIfNeeded sets it.
        /// </summary>
        private bool _showCustomScope = false;
        private string _customScopeText = "";
        private string _maxSelectedText = "";
        /// <summary>
        /// Mirrors whether the custom from-to picker is open. Closing the picker triggers the
        /// cancel handling in the setter.
        /// </summary>
        private bool _openCustomInterval = false;

        /// <summary>
        /// The scope that was current before the last SetCurrentScope change. CancelCustomInterval
        /// reverts to it.
        /// </summary>
        private SequenceSearchScope _previousScope;

        // Cameras selections
        private ObservableCollection<SelectedCamera> _selectedCameras = new ObservableCollection<SelectedCamera>();
        /// <summary>
        /// Kept in step with _selectedCameras. AddSelectedCameras also uses its keys to skip
        /// cameras that are already selected.
        /// </summary>
        private Dictionary<Guid, string> _cameraNames = new Dictionary<Guid, string>(); // Used for quick lookup of camera name by id

        // Loop
        private bool _previewLoop;

        // Commands
        private DelegateCommand _refreshCommand;
        private DelegateCommand _deselectCameraCommand;
        private DelegateCommand _clearCameraSelections;
        private DelegateCommand _gotoStartOfSearchCommand;
        private DelegateCommand _gotoEndOfSearchCommand;
        private DelegateCommand _expandPastScopeCommand;
        private DelegateCommand _expandFutureScopeCommand;

        // Custom
        private FromToTimePickerResult _customPickerResult = FromToTimePickerResult.None;

        // Search
        private readonly CameraSearchViewModel _cameraSearch;
        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check
        /// even when nothing is subscribed.
        /// </summary>
        public event EventHandler StartOfDatabaseReached = delegate { };
        public event EventHandler EndOfDatabaseReached = delegate { };

        private ILog _clientLogger;

        /// <summary>
        /// Makes the cleanup in Dispose run once.
        /// </summary>
        private bool _disposed;

        #region Commands

        public System.Windows.Input.ICommand RefreshCommand { get { return _refreshCommand; } }
        /// <summary>
        /// Read through SelectedSequenceSearchType, so its value changes with the selected type;
        /// the setter of that property raises PropertyChanged for this name for that reason.
        /// </summary>
        public System.Windows.Input.ICommand MouseOverItemCommand { get { return SelectedSequenceSearchType.MouseOverItemCommand; } }
        public System.Windows.Input.ICommand IsUserDraggingCommand { get { return SelectedSequenceSearchType.IsUserDraggingCommand; } }
        public System.Windows.Input.ICommand DeselectCameraCommand { get { return _deselectCameraCommand; } }
        public System.Windows.Input.ICommand ClearCameraSelections { get { return _clearCameraSelections; } }
        public System.Windows.Input.ICommand GotoStartOfSearchCommand { get { return _gotoStartOfSearchCommand; } }
        public System.Windows.Input.ICommand GotoEndOfSearchCommand { get { return _gotoEndOfSearchCommand; } }
        public System.Windows.Input.ICommand ExpandPastScopeCommand { get { return _expandPastScopeCommand; } }
        public System.Windows.Input.ICommand ExpandFutureScopeCommand { get { return _expandFutureScopeCommand; } }

        #endregion


        #region Time Zones
        /// <summary>
        /// Holds the local zone until the constructor assigns the time zone manager's selected
        /// zone.
        /// </summary>
        private System.TimeZoneInfo _timeZone = System.TimeZoneInfo.Local;
        public System.TimeZoneInfo TimeZone
        {
            get { return _timeZone; }
            set
            {
                // Zones are compared by Id, so a different instance with the same Id is ignored.
                if (_timeZone.Id != value.Id)
                {
                    _timeZone = value;
                    // The custom scope text is formatted in this zone, so it is rebuilt whenever
                    // the zone changes.
                    UpdateCustomScopeIfNeeded();
                    NotifyPropertyChanged("TimeZone");
                }
            }
        }
        #endregion

        public string Name { get { return Strings.SequencePreviewTabItemHeaderSequenceSearch; } }

        public string CustomText { get { return Strings.SequenceSearchHowToText; } }

        public Guid Id
        {
            get
            {
                return SequenceExplorerViewModel.SESequenceSearchId;
            }
        }

        /// <summary>
        /// Returns the retriever of the selected search type. With no type selected, it logs an
        /// error and returns null.
        /// </summary>
        public SequenceRetriever SequenceRetriever
        {
            get
            {
                if (SelectedSequenceSearchType != null)
                {
                    return SelectedSequenceSearchType.SequenceRetriever;
                }
                else
                {
                    _clientLogger.LogError("SE: No sequence search type was selected.");
                    return null;
                }
            }
        }

        public SequenceSearchScope CurrentScope
        {
            get { return _currentScope; }

            set
            {
                // Binding changes go through the non-navigate path; ExpandScope is the caller that
                // passes true.
                SetCurrentScope(value, false);
            }
        }


        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "List needs to be used in databinding.")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "List needs to be used in databinding.")]
        public List<SequenceSearchScope> Scopes
        {
            get
            {
                return _scopes;
            }
            set
            {
                // Compared by reference, so a new list with the same contents still counts as a
                // change.
                if (!(_scopes == value))
                {
                    _scopes = value;
                    NotifyPropertyChanged("Scopes");
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "List needs to be used in databinding.")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "List needs to be used in databinding.")]
        public List<ISequenceSearchType> SequenceSearchTypes
        {
            get
            {
                return _sequenceSearchTypes;
            }
            set
            {
                // A null or empty list is stored, but the current selection is left as it is.
                _sequenceSearchTypes = value;

                // If no valid search type is selected, select the first one
                if (_sequenceSearchTypes != null && _sequenceSearchTypes.Count > 0)
                {
                    // The selection is kept only if the new list contains it; otherwise the first
                    // entry is selected. For example, lists [A,B] with B selected, then [C,B]: B
                    // stays; then [C]: C is selected. Assigning the selection here can restart the
                    // search.
                    if (SelectedSequenceSearchType == null)
                    {
                        SelectedSequenceSearchType = _sequenceSearchTypes[0];
                    }
                    else if (!_sequenceSearchTypes.Contains(SelectedSequenceSearchType))
                    {
                        SelectedSequenceSearchType = _sequenceSearchTypes[0];
                    }
                }

                NotifyPropertyChanged("SequenceSearchTypes");
            }
        }

        public ISequenceSearchType SelectedSequenceSearchType
        {
            get { return _selectedSequenceSearchType; }

            set
            {
                if (!(_selectedSequenceSearchType == value))
                {
                    // True only when no type was selected before. That first assignment does not
                    // restart the search, because the restart then comes with playback.
                    bool load = _selectedSequenceSearchType == null;

                    _selectedSequenceSearchType = value;

                    // Update list mode items so they can be binded for the listbox (this cannot be done
                    // in the sequence search types since it needs to be binded to the a listbox in the parent view)
                    ListModeItems = _selectedSequenceSearchType.ListModeItems;

                    // Only restart search when a new view in created. When the whole client is initialized
                    // it will be done when playback is restarted.
                    if (!load && _viewer != null)
                    {
                        // Both flags are true here, the same as after a time zone change.
                        RestartSearch(true, true);
                    }

                    // The two forwarded command properties are announced again because they read
                    // from the newly selected type.
                    NotifyPropertyChanged("SelectedSequenceSearchType");
                    NotifyPropertyChanged("MouseOverItemCommand");
                    NotifyPropertyChanged("IsUserDraggingCommand");
                }
            }
        }

        public DateTime StartTime
        {
            get
            {
                // MinValue means not set yet. The first read takes the browse controller's current
                // browse time and caches it.
                if (_startTime == DateTime.MinValue)
                {
                    _startTime = Application.ControllerManager.BrowseController.BrowseTime;
                }
                return _startTime;
            }
            set
            {
                // Every assignment restarts the search, even if the value did not change. For that
                // reason ApplyState writes the field directly.
                _startTime = value;
                NotifyPropertyChanged("StartTime");
                RestartSearch(true, false);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "List needs to be used in databinding.")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "List needs to be used in databinding.")]
        public ObservableCollection<SelectedCamera> SelectedCameras
        {
            // Get-only. AddSelectedCameras and RemoveSelectedCamera change its contents in place,
            // and bound views follow the collection's change notifications.
            get { return _selectedCameras; }
        }

          #region Scopes
        /// <summary>
        /// Null whenever the scope is not Custom; otherwise the same text as CustomScopeText.
        /// </summary>
        public string ScopeToolTip
        {
            get { return _scopeToolTip; }
            set
            {
                if (_scopeToolTip != value)
                {
                    _scopeToolTip = value;
                    NotifyPropertyChanged("ScopeToolTip");
                }
            }
        }

        public bool ShowCustomScope
        {
            get { return _showCustomScope; }
            set
            {
                if (_showCustomScope != value)
                {
                    _showCustomScope = value;
                    NotifyPropertyChanged("ShowCustomScope");
                }
            }
        }

        public string CustomScopeText
        {
            get { return _customScopeText; }
            set
            {
                if (_customScopeText != value)
                {
                    _customScopeText = value;
                    NotifyPropertyChanged("CustomScopeText");
                }
            }
        }

        /// <summary>
        /// Set to the cap message when an add would exceed the camera limit, and cleared on
        /// removal.
        /// </summary>
        public string MaxSelectedText
        {
            get { return _maxSelectedText; }
            set
            {
                if (_maxSelectedText != value)
                {
                    _maxSelectedText = value;
                    NotifyPropertyChanged("MaxSelectedText");
                }
            }
        }

        public bool OpenCustomInterval
        {
            get { return _openCustomInterval; }
            set
            {
                if (_openCustomInterval != value)
                {
                    _openCustomInterval = value;
                    NotifyPropertyChanged("OpenCustomInterval");

                    // If the dialog is closed without a result, cancel
                    if (!_openCustomInterval)
                    {
                        if (CustomPickerResult == FromToTimePickerResult.None)
                        {
                            // If it was a custom scope already, just revert to last setting
                            CancelCustomInterval();
                        }
                        else
                        {
                            // Set or Cancel was already handled by the CustomPickerResult setter.
                            // Resetting to None lets the next open and close cycle be judged
                            // fresh.
                            CustomPickerResult = FromToTimePickerResult.None;
                        }
                    }
                }
            }
        }

        public FromToTimePickerResult CustomPickerResult
        {
            get { return _customPickerResult; }

            set
            {
                if (_customPickerResult != value)
                {
                    _customPickerResult = value;
                    NotifyPropertyChanged("CustomPickerResult");

                    // Closing the picker here re-enters OpenCustomInterval. While the picker is
                    // open, that setter sees the result Set and resets it to None, and only then
                    // are the range text and the search updated. If the picker was already closed,
                    // the result stays Set.
                    if (_customPickerResult == FromToTimePickerResult.Set)
                    {
                        OpenCustomInterval = false;

                        UpdateCustomScopeIfNeeded();
                        RestartSearch(true, false);
                    }
                    else if (_customPickerResult == FromToTimePickerResult.Cancel)
                    {
                        // CancelCustomInterval closes the picker. While it is open, the close
                        // resets the result to None in the same way as for Set.
                        CancelCustomInterval();
                    }
                }
            }
        }
        #endregion Scopes

        public CameraSearchViewModel CameraSearch
        {
            get { return _cameraSearch; }
        }
        public bool IsPreviewLoopEnabled
        {
            // Constant true, so looping is always offered for this mode.
            get { return true; }
        }

        public bool PreviewLoop
        {
            get { return _previewLoop; }
            set
            {
                if (_previewLoop != value)
                {
                    _previewLoop = value;
                    NotifyPropertyChanged("PreviewLoop");
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SequenceSearchViewModel(ThumbViewer viewer, IControllerManager controllerManager) : base(viewer, controllerManager)
        {
            // The commands are created first because they are exposed through the get-only
            // properties for binding.
            _clientLogger = LogManager.GetLogger("ClientLogger");
            _viewer = viewer;
            _refreshCommand = new DelegateCommand((_) => OnRefreshCommand());
            _deselectCameraCommand = new DelegateCommand((x) => OnDeselectCameraCommand(x));
            // Clearing is enabled only while at least one camera is selected.
            _clearCameraSelections = new DelegateCommand((_) => OnClearAllSelectedCameras(), CanExecuteClearAllSelectedCameras);
            _gotoStartOfSearchCommand = new DelegateCommand((_) => OnGotoStartOfSeach());
            _gotoEndOfSearchCommand = new DelegateCommand((_) => OnGotoEndOfSearch());
            _expandPastScopeCommand = new DelegateCommand((_) => OnExpandPastScope());
            _expandFutureScopeCommand = new DelegateCommand((_) => OnExpandFutureScope());
            

            // Today
            SequenceSearchScope todayScope = new SequenceSearchScope(Strings.SequenceSearchScopeTodayText, Scope.Today);
            _scopes.Add(todayScope);

            // Yesterday
            _scopes.Add(new SequenceSearchScope(Strings.SequenceSearchScopeYesterdayText, Scope.Yesterday));

            // This week
            _scopes.Add(new SequenceSearchScope(Strings.SequenceSearchScopeThisWeekText, Scope.ThisWeek));

            // Last 7 days
            _scopes.Add(new SequenceSearchScope(Strings.SequenceSearchScopeLast7DaysText, Scope.Last7Days));

            // Last 30 days
            _scopes.Add(new SequenceSearchScope(Strings.SequenceSearchScopeLast30DaysText, Scope.Last30Days));

            // All
            _scopes.Add(new SequenceSearchScope(Strings.SequenceSearchScopeAllText, Scope.All));

            // Custom
            SequenceSearchScope customScope = new SequenceSearchScope(Strings.SequenceSearchScopeCustomText, Scope.Custom);
            // The custom scope starts as the last two hours in UTC, so the picker opens on a real
            // range the first time.
            customScope.ScopeBegin = DateTime.UtcNow - TimeSpan.FromHours(2);
            customScope.ScopeEnd = DateTime.UtcNow;
            _scopes.Add(customScope);

            // Assigned to the field, not the property, so no PropertyChanged and no search restart
            // happen during construction.
            _currentScope = todayScope;

            _timeZoneManager = ControllerManager.ApplicationController.TimeZoneManager;
            // Subscribes before reading the zone, then assigns it through the setter. Since the
            // scope is Today, UpdateCustomScopeIfNeeded only clears the custom text here.
            _timeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
            TimeZone = _timeZoneManager.SelectedTimeZone;

            ISearchManager searchManager = NotRecommendedIoCUtils.ResolveDependency<ISearchManager>(true);
            SequenceSearchTreeNodeFactory treeNodeFactory = new SequenceSearchTreeNodeFactory(controllerManager);
            // AddSelectedCameras is passed as the callback, so cameras chosen in the camera search
            // tree enter the selection through it.
            _cameraSearch = new CameraSearchViewModel(searchManager, treeNodeFactory, false, AddSelectedCameras, false);
            
        }

        #region Command Callbacks
        /// <summary>
        /// Refreshes the search
        /// </summary>
        private void OnRefreshCommand()
        {
            RestartSearch(true, false);
        }

        private void OnDeselectCameraCommand(object deSelectedCamera)
        {
            // Any parameter that is not a SelectedCamera is ignored.
            SelectedCamera camera = deSelectedCamera as SelectedCamera;
            if (camera != null)
            {
                RemoveSelectedCamera(camera);
            }
        }

        private void OnClearAllSelectedCameras()
        {
            // The name map is cleared together with the collection so both stay in step. The
            // search restarts even if nothing was selected.
            if (_cameraNames != null)
            {
                _cameraNames.Clear();
            }
            if (SelectedCameras != null)
            {
                SelectedCameras.Clear();
            }
            RestartSearch(true, false);
        }

        private bool CanExecuteClearAllSelectedCameras(object clearObject)
        {
            if (SelectedCameras != null && SelectedCameras.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void OnGotoStartOfSeach()
        {
            GotoStartOrEndOfSearch(true);
        }

        private void OnGotoEndOfSearch()
        {
            GotoStartOrEndOfSearch(false);
        }

        private void OnExpandPastScope()
        {
            // Shows the WinForms wait cursor while the database bound of the selected cameras is
            // looked up. The cursor is set back to default afterwards.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // If the earliest recording of the selected cameras starts after the scope begins,
            // there is nothing older to show, so the event is raised instead of expanding.
            if (IsStartOfDatabase())
            {
                StartOfDatabaseReached(this, EventArgs.Empty);
            }
            else
            {
                ExpandScope();
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        private void OnExpandFutureScope()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Mirror of the past case: a database end earlier than the scope end means there is
            // nothing newer to show.
            if (IsEndOfDatabase())
            {
                EndOfDatabaseReached(this, EventArgs.Empty);
            }
            else
            {
                ExpandScope();
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        #endregion Command Callbacks

        /// <summary>
        /// Switches to the All scope as a navigate search. If All is already current,
        /// SetCurrentScope does nothing.
        /// </summary>
        private void ExpandScope()
        {
            foreach (SequenceSearchScope sequenceSearchScope in _scopes)
            {
                if (sequenceSearchScope.Scope == Scope.All)
                {
                    SetCurrentScope(sequenceSearchScope, true);
                    break;
                }
            }
        }

        private void CancelCustomInterval()
        {
            OpenCustomInterval = false;
            // The previous scope is restored only while no custom range is being shown. Choosing
            // Custom from another scope leaves ShowCustomScope false, so a cancel goes back to
            // that scope. Reopening the picker on an applied custom range keeps it.
            if (!ShowCustomScope)
            {
                // A null previous scope, or a previous Custom scope, leaves the current scope
                // unchanged.
                if (_previousScope != null && _previousScope.Scope != Scope.Custom)
                {
                    CurrentScope = _previousScope;
                }
            }
        }



        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            // The setter also rebuilds the custom text. The restart is a navigate search, even
            // when the Id matched and the setter did nothing.
            TimeZone = e.NewTimeZone;
            RestartSearch(true, true);
        }

        /// <summary>
        /// Sets up the sequence retriever with browse type, time and scope
        /// </summary>
        public bool InitializeSequenceRetriever(int beginIndex, int endIndex)
        {
            if (SelectedSequenceSearchType != null)
            {
                // A scope begin of MinValue is replaced with the database begin of the selected
                // cameras, so the retriever gets a concrete start. The scope end is passed
                // unchanged.
                DateTime timeBegin = CurrentScope.ScopeBegin;
                if (timeBegin == DateTime.MinValue)
                {
                    timeBegin = GetDatabaseBegin(SelectedCameras);
                }
                return SelectedSequenceSearchType.InitializeSequenceRetriever(beginIndex, endIndex, timeBegin, CurrentScope.ScopeEnd);
            }
            else
            {
                // Without a search type, nothing is set up and the caller gets false.
                return false;
            }
        }



        #region State
        public void ApplyState(SequencePreviewState state)
        {
            // The order matters. Scope and custom range come first, then the search types restore
            // their own state and the selected one is chosen, and cameras come last without a
            // restart.
            PreviewLoop = state.Loop;
            // Assigned to the field to skip the restart that the StartTime setter would do.
            _startTime = state.CurrentTime;
            UpdateNavigateTime(state.SequenceSearchNavigateTime);

            Scope scope = Scope.Today;
            // The stored value is the Scope enum value that GetState wrote. An undefined number,
            // for example 99, falls back to Today.
            if (Enum.IsDefined(typeof(Scope), state.SelectedSequenceSearchScopeIndex))
            {
                scope = (Scope)state.SelectedSequenceSearchScopeIndex;
            }
            foreach (SequenceSearchScope foundScope in Scopes)
            {
                if (foundScope.Scope == scope)
                {
                    // Set directly, so there is no notification or restart, and _previousScope is
                    // not touched.
                    _currentScope = foundScope;
                    break;
                }
            }
            if (CurrentScope.Scope == Scope.Custom)
            {
                // The saved custom range replaces the current one, and the text is rebuilt.
                // MinValue or MaxValue bounds are replaced by UpdateCustomScopeIfNeeded.
                CurrentScope.ScopeBegin = state.SelectedSequenceSearchCustomFromTime;
                CurrentScope.ScopeEnd = state.SelectedSequenceSearchCustomToTime;
                UpdateCustomScopeIfNeeded();
            }

            foreach (ISequenceSearchType sequenceSearchType in SequenceSearchTypes)
            {
                sequenceSearchType.ApplyState(state);
            }
            Guid selectedSequenceSearchType = state.SelectedSequenceSearchType;
            // If no type matches the saved Id, the current selection stays. A match can restart
            // the search only when a type was already selected and the viewer exists.
            foreach (ISequenceSearchType searchType in SequenceSearchTypes)
            {
                if (searchType.Id == selectedSequenceSearchType)
                {
                    SelectedSequenceSearchType = searchType;
                    break;
                }
            }

            List<Guid> selectedCameraIds = new List<Guid>();
            foreach (Guid cameraId in state.SelectedCameras)
            {
                selectedCameraIds.Add(cameraId);
            }
            // With no saved cameras, the info grid shows the "no cameras selected" text.
            if (selectedCameraIds.Count == 0)
            {
                this.InfoGridText = VideoOS.RemoteClient.Application.UI.SequencePreview.resources.Strings.SequencePreviewNoCamerasSelected;
                this.InfoGridVisible = true;
            }
            else
            {
                this.InfoGridVisible = false;
            }
            // Restored ids are resolved against the server configuration without restarting the
            // search.
            SetSelectedCameras(new ReadOnlyCollection<Guid>(selectedCameraIds), false);
        }

        public void GetState(ref SequencePreviewState state)
        {
            state.Loop = PreviewLoop;
            // Reading StartTime can fill in the browse time if the start time was never set.
            state.CurrentTime = StartTime;
            state.SequenceSearchNavigateTime = NavigateTime;
            if (CurrentScope != null)
            {
                state.SelectedSequenceSearchScopeIndex = (int)CurrentScope.Scope;
                // The custom range is written only for the Custom scope. Otherwise the range
                // fields in the state keep whatever they held.
                if (CurrentScope.Scope == Scope.Custom)
                {
                    state.SelectedSequenceSearchCustomFromTime = CurrentScope.ScopeBegin;
                    state.SelectedSequenceSearchCustomToTime = CurrentScope.ScopeEnd;
                }
            }
            foreach (ISequenceSearchType sequenceSearchType in SequenceSearchTypes)
            {
                // Each search type writes its own part of the state.
                sequenceSearchType.GetState(ref state);
            }

            if (SelectedSequenceSearchType != null)
            {
                state.SelectedSequenceSearchType = SelectedSequenceSearchType.Id;
            }

            List<Guid> selectedCameraIds = new List<Guid>();
            foreach (SelectedCamera selectedCamera in SelectedCameras)
            {
                selectedCameraIds.Add(selectedCamera.Id);
            }
            state.SetSelectedCameras(selectedCameraIds);
        }
        #endregion State

        public void Suspend()
        {
            if (SelectedSequenceSearchType != null)
            {
                SelectedSequenceSearchType.Suspend();
            }
        }

        public string GetCameraName(Guid cameraId)
        {
            if (_cameraNames != null)
            {
                string cameraName;
                if (_cameraNames.TryGetValue(cameraId, out cameraName))
                {
                    return cameraName;
                }
            }

            // Unknown ids, or ids that are no longer selected, give an empty string.
            return "";
        }

        public ReadOnlyCollection<Guid> GetSelectedCameraIds()
        {
            // Copies the ids into a new list, so callers get a snapshot that later selection
            // changes do not alter.
            List<Guid> selectedCameraIds = new List<Guid>();

            ObservableCollection<SelectedCamera> selectedCameras = SelectedCameras;
            if (selectedCameras != null)
            {
                foreach (SelectedCamera selectedCamera in selectedCameras)
                {
                    selectedCameraIds.Add(selectedCamera.Id);
                }
            }

            return new ReadOnlyCollection<Guid>(selectedCameraIds);
        }

        public bool IsEndOfDatabase()
        {
            if (CurrentScope != null)
            {
                DateTime databaseEnd = GetDatabaseEnd(SelectedCameras);
                // For example, database end 10:00 and scope end 12:00 gives true. Equal times give
                // false.
                if (databaseEnd < CurrentScope.ScopeEnd)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        public bool IsStartOfDatabase()
        {
            if (CurrentScope != null)
            {
                DateTime databaseBegin = GetDatabaseBegin(SelectedCameras);
                // For example, database begin 08:00 and scope begin 06:00 gives true.
                if (databaseBegin > CurrentScope.ScopeBegin)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        public bool TimeWithinScope(DateTime time)
        {
            // Both ends are inclusive: a time exactly on ScopeBegin or ScopeEnd counts as inside.
            if (time >= CurrentScope.ScopeBegin && time <= CurrentScope.ScopeEnd)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void ExpandScopeToInclude(DateTime time)
        {
            // The time argument is not used; the scope always widens to All.
            ExpandScope();
        }

        // allows the custom scope time delctation dialog to appear again upon re-clicking 'Custom' scope button
        public void CustomScopeReselected()
        {
            if (CurrentScope != null)
            {
                // Reopens the picker only if Custom is already current. Choosing Custom from
                // another scope opens it through SetCurrentScope.
                if (CurrentScope.Scope == Scope.Custom)
                {
                    OpenCustomInterval = true;
                }
            }
        }

        private void SetCurrentScope(SequenceSearchScope newScope, bool isNavigateSearch)
        {
            // Compared by reference, so choosing the current scope again does nothing here. For
            // Custom, CustomScopeReselected covers that case.
            if (_currentScope != newScope)
            {
                // Recorded before the switch so a cancelled custom pick can return to it.
                _previousScope = _currentScope;
                _currentScope = newScope;
                NotifyPropertyChanged("CurrentScope");

                // Custom does not restart the search here; the restart waits until the picker
                // returns Set.
                if (_currentScope.Scope == Scope.Custom)
                {
                    // Open custom scope from-to dialog
                    OpenCustomInterval = true;
                }
                else
                {
                    // Hide custom scope text box
                    ShowCustomScope = false;
                    CustomScopeText = "";
                    ScopeToolTip = null;

                    // Leaving Custom clears its text and tooltip before searching with the newly
                    // chosen scope.
                    RestartSearch(true, isNavigateSearch);
                }
            }
        }

        private void UpdateCustomScopeIfNeeded()
        {
            if (CurrentScope != null)
            {
                if (CurrentScope.Scope != Scope.Custom)
                {
                    // Hide custom scope text box
                    ShowCustomScope = false;
                    CustomScopeText = "";
                    ScopeToolTip = null;
                    return;
                }

                // Update custom search text
                ShowCustomScope = true;

                // MinValue or MaxValue means the begin is unset. It becomes now minus 364 days and
                // 6 hours, in UTC.
                if (CurrentScope.ScopeBegin == DateTime.MinValue ||
                    CurrentScope.ScopeBegin == DateTime.MaxValue)
                {
                    CurrentScope.ScopeBegin = DateTime.UtcNow - TimeSpan.FromDays(364) - TimeSpan.FromHours(6);
                }

                // An unset end becomes the current UTC time.
                if (CurrentScope.ScopeEnd == DateTime.MaxValue ||
                    CurrentScope.ScopeEnd == DateTime.MinValue)
                {
                    CurrentScope.ScopeEnd = DateTime.UtcNow;
                }

                // Both ends are converted to the selected zone and formatted with the "G" pattern,
                // giving "begin -> end"; the tooltip shows the same text.
                CustomScopeText = DateTimeFormatter.ConvertAndFormat("G", _timeZone, CurrentScope.ScopeBegin) + " -> " + DateTimeFormatter.ConvertAndFormat("G", _timeZone, CurrentScope.ScopeEnd);
                ScopeToolTip = CustomScopeText;
            }
        }


        private void SetSelectedCameras(System.Collections.ObjectModel.ReadOnlyCollection<Guid> cameraIds, bool restartSearch)
        {
            // Replaces the whole selection. Ids the server configuration cannot resolve, or all
            // ids if the configuration chain is missing, are dropped. For example, three ids with
            // one unknown pass two cameras on.
            _cameraNames.Clear();
            _selectedCameras.Clear();
            List<Camera> selectedCameras = new List<Camera>();
            if (ControllerManager != null && ControllerManager.ApplicationController != null && ControllerManager.ApplicationController.SystemInformation != null && ControllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
            {
                IServerConfiguration serverConfiguration = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                foreach (System.Guid cameraId in cameraIds)
                {
                    Camera camera = serverConfiguration.GetCamera(cameraId);
                    if (camera != null)
                    {
                        selectedCameras.Add(camera);
                    }
                }
            }

            AddSelectedCameras(selectedCameras, restartSearch);
        }

        /// <summary>
        /// Overload used as the camera search callback; it always restarts the search after adding.
        /// </summary>
        private void AddSelectedCameras(IEnumerable<Camera> selectedCameras)
        {
            AddSelectedCameras(selectedCameras, true);
        }

        private void AddSelectedCameras(IEnumerable<Camera> selectedCameras, bool restartSearch)
        {
            if (selectedCameras != null)
            {
                // Materialised once because the list is counted, iterated and indexed below.
                List<Camera> cameras = selectedCameras.ToList();
                SequenceExplorerSettings sequenceExplorerSettings = new SequenceExplorerSettings(VideoOS.UI.Common.Data.Settings.Instance);

                int cameraCount = cameras.Count;
                int cameraSum = cameraCount + SelectedCameras.Count;

                int maxCamerasToAdd = cameraCount;
                bool exceededCount = false;

                // The cap counts the existing selection. For example, a maximum of 16 with 14
                // selected and 5 offered gives a sum of 19, so only 2 may be added. A negative
                // room is clamped to 0.
                if (cameraSum > sequenceExplorerSettings.ViewMaxCameras)
                {
                    exceededCount = true;
                    maxCamerasToAdd = sequenceExplorerSettings.ViewMaxCameras - SelectedCameras.Count;
                    if (maxCamerasToAdd < 0)
                    {
                        maxCamerasToAdd = 0;
                    }
                    MaxSelectedText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.SequencePreviewMaxSelectedCamerasText, sequenceExplorerSettings.ViewMaxCameras);
                }

                List<SelectedCamera> cameraList = new List<SelectedCamera>();
                List<Camera> noBrowseRights = new List<Camera>();

                int addedCount = 0;
                int cameraChange = 0;
                foreach (Camera camera in cameras)
                {
                    // With no room left, the loop ends before examining any camera, so
                    // cameraChange stays 0.
                    if (addedCount >= maxCamerasToAdd)
                        break;
                    if (camera != null)
                    {
                        Guid cameraId = camera.DeviceId;
                        // Cameras that are already selected are skipped without a message, but
                        // they still count as examined.
                        if (!_cameraNames.ContainsKey(cameraId))
                        {
                            // Both Browse and GetSequences rights are required; a camera missing
                            // either is collected for the message.
                            if (!camera.CameraAccess.Browse || !camera.CameraAccess.GetSequences)
                            {
                                noBrowseRights.Add(camera);
                            }
                            else
                            {
                                addedCount++;
                                cameraList.Add(new SelectedCamera(cameraId, camera.Name, SequencePreviewCameraState.Ok));
                                _cameraNames.Add(cameraId, camera.Name);
                            }
                        }
                    }
                    // Counts every entry examined (null, duplicate, rejected or added). It becomes
                    // the index of the first camera the loop never reached.
                    cameraChange++;
                    // Stops right after the last allowed add, so cameraChange does not include the
                    // next camera.
                    if (maxCamerasToAdd == addedCount)
                        break;
                }

                Window window = Window.GetWindow(_viewer);

                if (exceededCount)
                {
                    // Unexamined cameras are added to the rejected list so the message counts both
                    // sorts. In the example, 2 are accepted, cameraChange is 2, and indices 2 to 4
                    // give a count of 3, plus any rejected for rights.
                    for (int i = cameraChange; i < cameras.Count; i++)
                    {
                        noBrowseRights.Add(cameras[i]);
                    }
                    string messageBoxMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.SequenceSearchCameraCouldNotBeAddedMaxiumReached, noBrowseRights.Count, sequenceExplorerSettings.ViewMaxCameras);
                    VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(window, messageBoxMessage, Strings.MessageBoxCaptionSequenceExplorer);
                }
                else if (noBrowseRights.Count > 0)
                {
                    string noBrowsePermissions = Strings.SequenceSearchNotAllowedNoBrowseRights;
                    // For the bookmark search type, the message becomes the bookmark text if any
                    // rejected camera lacks BookmarkView.
                    if (SelectedSequenceSearchType is BookmarksViewModel)
                    {
                        foreach (Camera bookmarkCamera in noBrowseRights)
                        {
                            if (!bookmarkCamera.CameraAccess.BookmarkView)
                            {
                                noBrowsePermissions = Strings.SequenceSearchNotAllowedNoBookmarkRights;
                                break;
                            }
                        }
                    }
                    VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(window, noBrowsePermissions, Strings.MessageBoxCaptionSequenceExplorer);
                }


                // New cameras are appended, and then each item is moved to its position in the
                // comparer's sort order. The collection is sorted in place with Move notifications
                // instead of being replaced.
                foreach (SelectedCamera camera in cameraList)
                {
                    _selectedCameras.Add(camera);
                }
                List<SelectedCamera> testCameraList = _selectedCameras.OrderBy(x => x, new SelectedCameraComparer<SelectedCamera>()).ToList();
                for (int i = 0; i < testCameraList.Count(); i++)
                {
                    _selectedCameras.Move(_selectedCameras.IndexOf(testCameraList[i]), i);
                }
                if (restartSearch)
                {
                    RestartSearch(true, false);
                }
            }
        }

        private void RemoveSelectedCamera(SelectedCamera selectedCamera)
        {
            if (selectedCamera != null)
            {
                // Removing an item leaves the selection below the cap, so the cap message is
                // cleared.
                _cameraNames.Remove(selectedCamera.Id);
                SelectedCameras.Remove(selectedCamera);
                MaxSelectedText = "";
                RestartSearch(true, false);
            }
        }

        private void GotoStartOrEndOfSearch(bool gotoStart)
        {
            if (_currentScope != null)
            {
                // For All, the database bounds of the selected cameras are used. A MinValue or
                // MaxValue result means no bound was found, and an error box is shown instead.
                if (_currentScope.Scope == Scope.All)
                {
                    DateTime gotoTime;
                    if (gotoStart)
                    {
                        gotoTime = GetDatabaseBegin(SelectedCameras);
                    }
                    else
                    {
                        gotoTime = GetDatabaseEnd(SelectedCameras);
                    }

                    if (gotoTime != DateTime.MaxValue && gotoTime != DateTime.MinValue)
                    {
                        NavigateTime = gotoTime.ToUniversalTime();
                    }
                    else
                    {
                        Window window = Window.GetWindow(_viewer);
                        string errormessage = gotoStart ? Strings.GoToBeginningOfScopeError : Strings.GoToEndOfScopeError;
                        VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(window, errormessage, Strings.SequencePreviewTabItemHeaderSequenceSearch);
                    }
                }
                else
                {
                    // Other scopes jump to their own bounds, converted to UTC.
                    if (gotoStart)
                    {
                        NavigateTime = _currentScope.ScopeBegin.ToUniversalTime();
                    }
                    else
                    {
                        // Protection if DateTime.MaxValue -> just go to time now
                        if (_currentScope.ScopeEnd == DateTime.MaxValue)
                        {
                            NavigateTime = DateTime.UtcNow;
                        }
                        else
                        {
                            NavigateTime = _currentScope.ScopeEnd.ToUniversalTime();
                        }
                    }
                }
            }
        }


        #region IDisposable Implementation
        protected override void Dispose(bool disposing)
        {
            // Search types and the time zone subscription are released once. Unsubscribing stops
            // the manager from calling into a disposed view model.
            if (!_disposed)
            {
                foreach (ISequenceSearchType sequenceSearchType in SequenceSearchTypes)
                {
                    sequenceSearchType.Dispose();
                }
                // The list is emptied so the disposed search types cannot be reached through
                // SequenceSearchTypes.
                SequenceSearchTypes.Clear();
                _timeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;
                _viewer = null;
                _disposed = true;
            }
            // The base class is disposed on every call, outside the _disposed guard.
            base.Dispose(true);
        }
        #endregion IDisposable Implementation
    }
}
