/*
 * Runs the Smart Search mode of the sequence preview thumbnail view. One camera, a past and a
 * future time scope around a start time, a motion level and a grid mask are gathered into a
 * SmartSearchRetriever, which loads the matching sequences. The setters for camera, motion level,
 * scopes and start time store the value, raise a change notification and restart the search, and a
 * grid change reported by the controller restarts it too. ApplyState writes the same fields
 * directly, bypassing those setters. Reading SequenceRetriever creates the retriever that
 * InitializeSequenceRetriever then configures, and the go-to commands leave one-shot flags for
 * that next initialisation. Grid and show-grid state pass both ways between this view model and
 * the shared SmartSearchController through events subscribed in TrySetSmartSearchGrid and removed
 * in Dispose.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.SequencePreview;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.UI.SequencePreview.resources;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.CustomScopes.PastFutureScope;
using VideoOS.UI.Common.WPF.SplitButton;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Data;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.UI.Common.IoC.DoNotUse;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using Size = System.Drawing.Size;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    /// <summary>
    /// Search mode that holds at most one selected camera. The past scope list runs from widest to
    /// narrowest and the future list from narrowest to widest, so widening moves the past index
    /// down and the future index up.
    /// </summary>
    public class SmartSearchViewModel : SearchModeBase, ISearchMode, IDisposable
    {
        private ThumbViewer _viewer;
        private DateTime _startTime;
        private SelectedCamera _selectedCamera;
        /// <summary>
        /// Past scope choices in hours relative to StartTime, from the unbounded entry
        /// (int.MinValue) down to -1; the constructor replaces this list.
        /// </summary>
        private List<ScopeValue> _pastScopeValues = new List<ScopeValue>();
        /// <summary>
        /// Current past entry; it is found again with IndexOf, and when it is not in the list
        /// (index -1) the expand command does nothing.
        /// </summary>
        private ScopeValue _pastScopeValue;
        /// <summary>
        /// Future scope choices from +1 up to the unbounded entry (int.MaxValue); the constructor
        /// replaces this list.
        /// </summary>
        private List<ScopeValue> _futureScopeValues = new List<ScopeValue>();
        private ScopeValue _futureScopeValue;
        private TimeZoneInfo _timeZone;
        private TimeZoneManager _timeZoneManager;
        /// <summary>
        /// Replaced on each read of SequenceRetriever; InitializeSequenceRetriever returns false
        /// and StopSearch does nothing while it is null.
        /// </summary>
        private SmartSearchRetriever _smartSearchRetriever;
        /// <summary>
        /// Motion level handed to the retriever; it stays 50 until the setter or ApplyState changes
        /// it.
        /// </summary>
        private int _motionLevel = 50;
        private CameraViewItem _cameraViewItem;
        /// <summary>
        /// One-shot flags set by the go-to-start and go-to-end commands and cleared by
        /// InitializeSequenceRetriever once it has picked the centre time.
        /// </summary>
        private bool _gotoEndSearch;
        private bool _gotoBeginSearch;
        /// <summary>
        /// Lets the CameraViewItem setter restart the search only on its first change of value.
        /// </summary>
        private bool _firstTimeCameraViewItemIsUsed = true;
        private bool _includeSearchArea;
        private bool _showGrid;
        /// <summary>
        /// Grid size and mask remembered from the controller or from a saved state;
        /// TrySetSmartSearchGrid pushes them back only when the size is not empty (a default Size
        /// is 0 by 0) and the mask is not empty.
        /// </summary>
        private Size _smartSearchGridSize;
        private string _smartSearchGridMask;
        private DelegateCommand _resetCommand;
        private DelegateCommand _gotoStartOfSearchCommand;
        private DelegateCommand _gotoEndOfSearchCommand;
        private DelegateCommand _expandPastScopeCommand;
        private DelegateCommand _expandFutureScopeCommand;

        public ICommand ResetCommand
        {
            get { return _resetCommand; }
        }

        public ICommand GotoStartOfSearchCommand
        {
            get { return _gotoStartOfSearchCommand; }
        }

        public ICommand GotoEndOfSearchCommand
        {
            get { return _gotoEndOfSearchCommand; }
        }
        
        public ICommand ExpandPastScopeCommand
        {
            get { return _expandPastScopeCommand; }
        }

        public ICommand ExpandFutureScopeCommand
        {
            get { return _expandFutureScopeCommand; }
        }

        public ICommand MouseOverItemCommand
        {
            get { return null; }
        }

        public ICommand IsUserDraggingCommand
        {
            get { return null; }
        }

        public string Name
        {
            get { return Strings.TabItemHeaderSmartSearch; }
        }

        public string CustomText
        {
            get { return Strings.SmartSearchHowToText; }
        }
        
        public Guid Id
        {
            get { return SequenceExplorerViewModel.SESmartSearchId; }
        }

        public SequenceRetriever SequenceRetriever
        {
            get
            {
                // Use a prefetch percentage of 15 unless another value is configured
                SettingsManager settingsMgr = new SettingsManager();
                // Because GetInt is read with a default of 100, either a stored 100 or any read
                // that falls back to that default is overwritten with "15"; a configured 40, for
                // example, is left as it is.
                int configuredExistingValue = settingsMgr.GetInt("SequenceRetriever.PrefetchProcentage", 100);
                if (configuredExistingValue == 100)
                {
                    settingsMgr.SetConfigString("SequenceRetriever.PrefetchProcentage", "15");
                }

                // Each read replaces the field, so StopSearch afterwards reaches only the newest
                // retriever.
                _smartSearchRetriever = new SmartSearchRetriever(settingsMgr);

                return _smartSearchRetriever;
            }
        }

        /// <summary>
        /// Raised by the expand commands in place of widening. The empty delegate lets them be
        /// invoked with no subscribers.
        /// </summary>
        public event EventHandler StartOfDatabaseReached = delegate { };
        public event EventHandler EndOfDatabaseReached = delegate { };

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "List needs to be used in databinding.")]
        public List<ScopeValue> PastScopeValues
        {
            get { return _pastScopeValues; } 
        }

        public ScopeValue PastScopeValue
        {
            get { return _pastScopeValue; }
            set { SetPastScopeValue(value, false); }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "List needs to be used in databinding.")]
        public List<ScopeValue> FutureScopeValues
        {
            get { return _futureScopeValues; }
        }
        
        public ScopeValue FutureScopeValue
        {
            get { return _futureScopeValue; }
            set { SetFutureScopeValue(value, false); }
        }

        public DateTime StartTime
        {
            get
            {
                // DateTime.MinValue means not set, so the first read takes the browse time;
                // assigning MinValue later makes the next read take the browse time again.
                if(_startTime == DateTime.MinValue)
                {
                    _startTime = Application.ControllerManager.BrowseController.BrowseTime;
                }
                return _startTime;
            }
            set
            {
                if(_startTime != value)
                {
                    _startTime = value;
                    NotifyPropertyChanged("StartTime");
                    // Calls the two-argument overload directly, so no StopSearch runs first,
                    // unlike the camera, motion level and scope setters.
                    RestartSearch(true, false);
                }
            }
        }

        public TimeZoneInfo TimeZone
        {
            get
            {
                return _timeZone;
            }
            set
            {
                if (_timeZone != value)
                {
                    _timeZone = value;
                    NotifyPropertyChanged("TimeZone");
                }
            }
        }

        /// <summary>
        /// A new collection on every read, holding zero or one camera; changes made to it are not
        /// kept.
        /// </summary>
        public ObservableCollection<SelectedCamera> SelectedCameras
        {
            get
            {
                if (_selectedCamera != null)
                {
                    return new ObservableCollection<SelectedCamera>() { _selectedCamera };
                }
                return new ObservableCollection<SelectedCamera>() { };
            }
        }

        public ReadOnlyCollection<Guid> GetSelectedCameraIds()
        {
            return new ReadOnlyCollection<Guid>(SelectedCameras.Select(selectedCamera => selectedCamera.Id).ToList());
        }
        
        public SelectedCamera SelectedCamera
        {
            get
            {
                return _selectedCamera;
            }
            set
            {
                if (_selectedCamera != value)
                {
                    _selectedCamera = value;
                    NotifyPropertyChanged("SelectedCamera");
                    // Exclude regions drawn for the previous camera are cleared and the camera
                    // picker popup is closed before the search restarts.
                    ControllerManager.SmartSearchController.ClearExcludeRegion();
                    if (_cameraSearch != null)
                    {
                        _cameraSearch.IsOpen = false;
                    }
                    RestartSearch();
                }
            }
        }

        public int MotionLevel
        {
            get
            {
                return _motionLevel;
            }
            set
            {
                if (_motionLevel != value)
                {
                    _motionLevel = value;
                    NotifyPropertyChanged("MotionLevel");
                    RestartSearch();
                }
            }
        }
        
        public CameraViewItem CameraViewItem
        {
            get { return _cameraViewItem; }
            set
            {
                if (_cameraViewItem != value)
                {
                    _cameraViewItem = value;
                    NotifyPropertyChanged("CameraViewItem");
                    // Only the first change of view item restarts, and only if a camera is already
                    // selected, for example one restored by ApplyState; the navigate argument is
                    // true when NavigateTime holds anything other than DateTime.MinValue.
                    if (_firstTimeCameraViewItemIsUsed)
                    {
                        _firstTimeCameraViewItemIsUsed = false;
                        if (SelectedCamera != null)
                        {
                            StopSearch();
                            RestartSearch(true, NavigateTime != DateTime.MinValue);
                        }
                    }
                    // Every change pushes the remembered grid to the new view item and
                    // re-subscribes to the controller's grid events.
                    TrySetSmartSearchGrid();
                }
            }
        }

        public CameraSearchViewModel CameraSearch => _cameraSearch;

        public bool IsPreviewLoopEnabled
        {
            get { return false; }
        }

        public bool PreviewLoop
        {
            get { return false; }
            set { ;}
        }

        public bool ShowGrid
        {
            get
            {
                return _showGrid;
            }
            set
            {
                if (_showGrid != value)
                {
                    _showGrid = value;
                    // The controller is updated first; when its ShowGridChangedEvent calls back
                    // into this setter with the same value, the equality check ends the round
                    // trip.
                    ControllerManager.SmartSearchController.ShowGrid = value;
                    NotifyPropertyChanged("ShowGrid");
                }
            }
        }

        public bool IncludeSearchArea
        {
            get
            {
                return _includeSearchArea;
            }
            set
            {
                if (_includeSearchArea != value)
                {
                    _includeSearchArea = value;
                    // true selects areas to include (clicks clear exclude regions) and false selects
                    // areas to exclude (clicks select exclude regions).
                    ControllerManager.SmartSearchController.ExcludeRegionsSelectState = value ? Controllers.SmartSearchController.ExcludeRegionsSelectStateType.Clear : Controllers.SmartSearchController.ExcludeRegionsSelectStateType.Select;
                    NotifyPropertyChanged("IncludeSearchArea");
                }
            }
        }
        
        public SmartSearchViewModel(ThumbViewer viewer, IControllerManager controllerManager)
            : base(viewer, controllerManager)
        {
            _viewer = viewer;
            _resetCommand = new DelegateCommand(_ => OnResetCommand());
            _gotoStartOfSearchCommand = new DelegateCommand(_ => OnGotoStartOfSeach());
            _gotoEndOfSearchCommand = new DelegateCommand(_ => OnGotoEndOfSearch());
            _expandPastScopeCommand = new DelegateCommand(_ => OnExpandPastScope());
            _expandFutureScopeCommand = new DelegateCommand(_ => OnExpandFutureScope());

            //Setup list of listmodeItems
            List<SplitButtonItem> buttonItems = new List<SplitButtonItem>();
            // Each list mode entry carries, in its Tag, the renderer type used for thumbnails in
            // that mode.
            buttonItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImage, "SEListModeImage") { Tag = typeof(RecordingItemSmartSearchRendererImage) });
            buttonItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDate, "SEListModeImageDate") { Tag = typeof(RecordingItemSmartSearchRendererImageTime) });
            buttonItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDateCamera, "SEListModeImageDateCamera") { Tag = typeof(RecordingItemSmartSearchRendererImageTimeCamera) });
            this.ListModeItems = buttonItems;

            //Setup Scope values
            //Past Scope values:
            List<ScopeValue> pastScopeValues = new List<ScopeValue>();
            // int.MinValue marks an unbounded past scope; InitializeSequenceRetriever and
            // CalculatePastScope turn it into DateTime.MinValue instead of adding hours.
            pastScopeValues.Add(new ScopeValue(Strings.SmartSearchAllScope, int.MinValue));
            pastScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "-48"), -48));
            // -24 hours is the initial past scope, at index 2 of the list.
            ScopeValue defaultPastScope = new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "-24"), -24);
            pastScopeValues.Add(defaultPastScope);
            pastScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "-16"), -16));
            pastScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "-8"), -8));
            pastScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "-4"), -4));
            pastScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "-2"), -2));
            pastScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchOneHourScope, "-1"), -1));

            _pastScopeValues = pastScopeValues;
            _pastScopeValue = defaultPastScope;

            //Future Scope Values:
            List<ScopeValue> futureScopeValues = new List<ScopeValue>();
            futureScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchOneHourScope, "+1"), 1));
            futureScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "+2"), 2));
            futureScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "+4"), 4));
            futureScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "+8"), 8));
            futureScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "+16"), 16));
            // +24 hours is the initial future scope, at index 5 of the list.
            ScopeValue defaultFutureScope = new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "+24"), 24);
            futureScopeValues.Add(defaultFutureScope);
            futureScopeValues.Add(new ScopeValue(String.Format(CultureInfo.CurrentCulture, Strings.SmartSearchMultipleHourScope, "+48"), 48));
            // int.MaxValue marks an unbounded future scope, turned into DateTime.MaxValue wherever
            // the window is computed.
            futureScopeValues.Add(new ScopeValue(Strings.SmartSearchAllScope, int.MaxValue));

            _futureScopeValues = futureScopeValues;
            _futureScopeValue = defaultFutureScope;

            _timeZoneManager = ControllerManager.ApplicationController.TimeZoneManager;
            // The handler is removed again in Dispose; the zone is copied once here and later
            // changes arrive through the handler.
            _timeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
            TimeZone = _timeZoneManager.SelectedTimeZone;
            var searchManager = NotRecommendedIoCUtils.ResolveDependency<ISearchManager>(true);
            SmartSearchTreeNodeFactory factory = new SmartSearchTreeNodeFactory(controllerManager);
            // When several cameras are picked in the popup only the last one is used, and it goes
            // through the SelectedCamera setter, which restarts the search.
            _cameraSearch = new CameraSearchViewModel(searchManager, factory, true, cameras => SetSelectedCamera(cameras.Last().DeviceId, true), false);
            // Both fields start false, so these assignments do run the setters and push grid
            // display on and the include mode (exclude state Clear) into the shared controller.
            ShowGrid = true;
            IncludeSearchArea = true;
        }

        private void OnResetCommand()
        {
            if (ControllerManager != null)
            {
                // Only the controller's regions are cleared here; the remembered mask changes only
                // when the controller raises its grid-changed event.
                ControllerManager.SmartSearchController.ClearExcludeRegion();
            }
        }

        private void OnGotoStartOfSeach()
        {
            if (_pastScopeValue != null)
            {
                // The unbounded past scope has no start time to centre on, so the view jumps to
                // the database begin; DateTime.MinValue from GetDatabaseBegin is treated as
                // unknown and reported in a message box.
                if (_pastScopeValue.Value == int.MinValue)
                {
                    DateTime dbBeginTime = GetDatabaseBegin(SelectedCameras);
                    if (dbBeginTime != DateTime.MinValue)
                    {
                        NavigateTime = dbBeginTime.ToUniversalTime();
                    }
                    else
                    {
                        Window parentWindow = Window.GetWindow(_viewer);
                        WpfMessageBox.Show(parentWindow, Strings.GoToBeginningOfScopeError, Strings.TabItemHeaderSmartSearch);
                    }
                }
                else
                {
                    // The flag makes the next InitializeSequenceRetriever centre on the start of
                    // the past scope.
                    _gotoBeginSearch = true;
                    RestartSearch(true, false);
                }
            }
        }

        private void OnGotoEndOfSearch()
        {
            if (_futureScopeValue != null)
            {
                // The unbounded future scope has no end time to centre on, so the view jumps to
                // the database end; DateTime.MaxValue is treated as unknown and reported.
                if (_futureScopeValue.Value == int.MaxValue)
                {
                    DateTime dbEndTime = GetDatabaseEnd(SelectedCameras);
                    if (dbEndTime != DateTime.MaxValue)
                    {
                        NavigateTime = dbEndTime.ToUniversalTime();
                    }
                    else
                    {
                        Window parentWindow = Window.GetWindow(_viewer); 
                        WpfMessageBox.Show(parentWindow, Strings.GoToEndOfScopeError, Strings.TabItemHeaderSmartSearch );
                    }
                }
                else
                {
                    // The flag makes the next InitializeSequenceRetriever centre on the end of the
                    // future scope.
                    _gotoEndSearch = true;
                    RestartSearch(true, false);
                }
            }
        }

        private void OnExpandPastScope()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // When the database already begins after the past scope, widening cannot reach more
            // recordings, so subscribers are told instead.
            if (IsStartOfDatabase())
            {
                StartOfDatabaseReached(this, EventArgs.Empty);
            }
            else if (_pastScopeValue != null && _pastScopeValues != null)
            {
                int valueIndex = _pastScopeValues.IndexOf(_pastScopeValue);
                // Example: from -24 at index 2 the pre-decrement gives index 1 (-48), then index 0
                // (all); at index 0 it yields -1 and nothing changes.
                if (valueIndex != -1 && --valueIndex >= 0)
                {
                    SetPastScopeValue(_pastScopeValues[valueIndex], true);
                }
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        private void OnExpandFutureScope()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // When the database already ends before the future scope, widening cannot reach more
            // recordings, so subscribers are told instead.
            if (IsEndOfDatabase())
            {
                EndOfDatabaseReached(this, EventArgs.Empty);
            }
            else if (_futureScopeValue != null && _futureScopeValues != null)
            {
                int valueIndex = _futureScopeValues.IndexOf(_futureScopeValue);
                // Example: from +24 at index 5 the pre-increment gives index 6 (+48), then 7
                // (all); at index 7 it yields 8, equal to Count, and nothing changes.
                if (valueIndex != -1 && ++valueIndex < _futureScopeValues.Count)
                {
                    SetFutureScopeValue(_futureScopeValues[valueIndex], true);
                }
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        
        /// <summary>
        /// Needs a selected camera, both scopes and a retriever created by the SequenceRetriever
        /// getter; otherwise it returns false and nothing is touched.
        /// </summary>
        public bool InitializeSequenceRetriever(int beginIndex, int endIndex)
        {           
            if (SelectedCamera != null && PastScopeValue != null && FutureScopeValue != null && _smartSearchRetriever != null)
            {
                DateTime pastScope = DateTime.MinValue;
                // The sentinel is checked before adding hours because
                // TimeSpan.FromHours(int.MinValue) is beyond TimeSpan's range and throws. Example:
                // StartTime 12:00 with -24 and +24 gives a window from 12:00 the day before to
                // 12:00 the day after.
                if (PastScopeValue.Value != int.MinValue)
                {
                    pastScope = StartTime.Add(TimeSpan.FromHours(PastScopeValue.Value));
                }

                DateTime futureScope = DateTime.MaxValue;
                if (FutureScopeValue.Value != int.MaxValue)
                {
                    futureScope = StartTime.Add(TimeSpan.FromHours(FutureScopeValue.Value));
                }
                TrySetSmartSearchGrid();
                if (_gotoEndSearch || _gotoBeginSearch)
                {
                    //GotoEndSearch or GotoBeginSearch was used so the initialize centertime needs to be set to StartTime unless a scope is specified.
                    DateTime centerTime = StartTime;

                    if (_gotoBeginSearch)
                    {
                        centerTime = pastScope;
                    }
                    else if (_gotoEndSearch)
                    {
                        centerTime = futureScope;
                    }

                    // Both flags are cleared so that only this one initialisation is centred on a
                    // scope edge.
                    _gotoBeginSearch = false;
                    _gotoEndSearch = false;

                    _smartSearchRetriever.Initialize(centerTime, beginIndex, endIndex, SelectedCamera.Id, pastScope, futureScope, MotionLevel, CameraViewItem, ControllerManager);
                }
                else
                {
                    DateTime centerTime = GetCenterTimeInUtc();
                    // A centre time outside the window, say two days before StartTime with a -24
                    // scope, falls back to StartTime. StartTime always lies inside, because every
                    // past entry is at most -1 and every future entry at least +1.
                    if (centerTime > futureScope || centerTime < pastScope)
                    {
                        LogManager.GetLogger("ClientLogger").LogDebug("SE: The centertime was not within the Smart Search scope. CenterTime: " + centerTime + ". PastScope: " + pastScope + ". FutureScope: " + futureScope);
                        centerTime = StartTime;
                    }
                    _smartSearchRetriever.Initialize(centerTime, beginIndex, endIndex, SelectedCamera.Id, pastScope, futureScope, MotionLevel, CameraViewItem, ControllerManager);
                }
                return true;
            }
            return false;
        }

        public void ApplyState(SequencePreviewState state)
        {
            // Writes the fields directly, so the camera, scopes, motion level and start time raise
            // no notifications and start no search; a camera the user may not search is refused
            // with a message by SetSelectedCamera.
            SetSelectedCamera(state.SmartSearchSelectedCamera, false);

            int pastScopeValue = state.SmartSearchPastScope;
            // A saved value that matches no entry leaves the current past scope unchanged.
            foreach (ScopeValue scope in PastScopeValues)
            {
                if (scope.Value == pastScopeValue)
                {
                    _pastScopeValue = scope;
                    break;
                }
            }

            int futureScopeValue = state.SmartSearchFutureScope;
            // A saved value that matches no entry leaves the current future scope unchanged.
            foreach (ScopeValue scope in FutureScopeValues)
            {
                if (scope.Value == futureScopeValue)
                {
                    _futureScopeValue = scope;
                    break;
                }
            }

            _motionLevel = state.SmartSearchMotionLevel;
            _startTime = state.CurrentTime;
            UpdateNavigateTime(state.SmartSearchNavigateTime);

            // The grid is only stored here; it reaches the controller the next time
            // TrySetSmartSearchGrid runs with a CameraViewItem.
            _smartSearchGridSize = new Size(state.SmartSearchGridWidth, state.SmartSearchGridHeight);
            _smartSearchGridMask = state.SmartSearchGridMask;
        }

        public void GetState(ref SequencePreviewState state)
        {
            // With no camera selected, the state's saved camera is left as it was.
            if (_selectedCamera != null)
            {
                state.SmartSearchSelectedCamera = _selectedCamera.Id;
            }

            if (PastScopeValue != null)
            {
                state.SmartSearchPastScope = PastScopeValue.Value;
            }

            if (FutureScopeValue != null)
            {
                state.SmartSearchFutureScope = FutureScopeValue.Value;
            }

            state.SmartSearchMotionLevel = MotionLevel;
            // Reading StartTime can first fill the field from the browse time when it is still
            // unset.
            state.CurrentTime = StartTime;
            state.SmartSearchNavigateTime = NavigateTime;
            
            // The grid is written only when a mask exists; otherwise any grid already in the state
            // is kept.
            if (!String.IsNullOrEmpty(_smartSearchGridMask))
            {
                state.SmartSearchGridHeight = _smartSearchGridSize.Height;
                state.SmartSearchGridWidth = _smartSearchGridSize.Width;
                state.SmartSearchGridMask = _smartSearchGridMask;                
            }
        }

        public void Suspend()
        {
            StopSearch();
        }

        public string GetCameraName(Guid cameraId)
        {
            // Returns the name only for the selected camera's id and an empty string for any other
            // id.
            if (SelectedCamera != null)
            {
                if (SelectedCamera.Id == cameraId)
                {
                    return SelectedCamera.CameraName;
                }
            }
            return "";
        }

        public bool IsEndOfDatabase()
        {
            // FutureScopeValue must be set because CalculateFutureScope reads its Value. With the
            // unbounded scope the bound is DateTime.MaxValue, so any earlier database end counts
            // as reached.
            if (FutureScopeValue != null)
            {
                DateTime dbEndTime = GetDatabaseEnd(SelectedCameras);
                DateTime futureScope = CalculateFutureScope();
                return (dbEndTime < futureScope);
            }
            return false;
        }

        public bool IsStartOfDatabase()
        {
            // PastScopeValue must be set because CalculatePastScope reads its Value. With the
            // unbounded scope the bound is DateTime.MinValue, so any later database begin counts
            // as reached.
            if (PastScopeValue != null)
            {
                DateTime dbBeginTime = GetDatabaseBegin(SelectedCameras);
                DateTime pastScope = CalculatePastScope();
                return (dbBeginTime > pastScope);
            }
            return false;
        }

        public bool TimeWithinScope(DateTime time)
        {
            // Both ends are inclusive. With both scopes set it returns true only when past ≤ time
            // ≤ future; with only a past scope it checks time ≥ past; with no past scope it
            // returns false whatever the future scope is.
            bool isWithinPast = false;
            if (PastScopeValue != null)
            {
                DateTime pastScope = CalculatePastScope();
                if (time >= pastScope)
                {
                    isWithinPast = true;
                }
                else
                {
                    return false;
                }
            }

            if (FutureScopeValue != null)
            {
                DateTime futureScope = CalculateFutureScope();
                if (isWithinPast && time <= futureScope)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return isWithinPast;
        }

        public void ExpandScopeToInclude(DateTime time)
        {
            // Steps each scope outward one entry at a time until the time fits, with a
            // notification per step but no restart; the end entries map to DateTime.MinValue and
            // DateTime.MaxValue, which every time falls within.
            if (_pastScopeValue != null && _pastScopeValues != null)
            {
                int valueIndex = _pastScopeValues.IndexOf(_pastScopeValue);
                while (time < CalculatePastScope())
                {
                    if (--valueIndex >= 0)
                    {
                        _pastScopeValue = _pastScopeValues[valueIndex];
                        NotifyPropertyChanged("PastScopeValue");
                    }
                }
            }
            if (_futureScopeValue != null && _futureScopeValues != null)
            {
                int valueIndex = _futureScopeValues.IndexOf(_futureScopeValue);
                while (time > CalculateFutureScope())
                {
                    // If the current future entry is not in the list, IndexOf gives -1 and the
                    // first step lands on index 0.
                    if (++valueIndex < _futureScopeValues.Count && valueIndex >= 0)
                    {
                        _futureScopeValue = _futureScopeValues[valueIndex];
                        NotifyPropertyChanged("FutureScopeValue");
                    }
                }
            }
        }

        public bool SearchAreaSelected()
        {
            // Returns false when the controller's grid is missing, has a width or height of zero
            // or less, has a mask whose length differs from width times height (a 4 by 3 grid
            // needs 12 characters), or has no '0' character; with no view item or controller it
            // returns true.
            if (CameraViewItem != null && ControllerManager != null)
            {
                Size gridSize;
                string gridMask;
                ControllerManager.SmartSearchController.GetCurrentSmartSearchGrid(CameraViewItem, out gridSize, out gridMask);
                if (String.IsNullOrEmpty(gridMask) || gridSize.Width <= 0 || gridSize.Height <= 0 ||
                    gridSize.Width * gridSize.Height != gridMask.Length || gridMask.IndexOf('0') == -1)
                {
                    return false;
                }
            }
            return true;
        }

        private void SetPastScopeValue(ScopeValue value, bool isNavigateSearch)
        {
            // Shared by the property setter (isNavigateSearch false) and the expand commands
            // (true); setting the current value again does nothing.
            if (_pastScopeValue != value)
            {
                _pastScopeValue = value;
                NotifyPropertyChanged("PastScopeValue");
                RestartSearch(isNavigateSearch);
            }
        }

        private void SetFutureScopeValue(ScopeValue value, bool isNavigateSearch)
        {
            if (_futureScopeValue != value)
            {
                _futureScopeValue = value;
                NotifyPropertyChanged("FutureScopeValue");
                RestartSearch(isNavigateSearch);
            }
        }

        private void RestartSearch(bool isNavigateSearch = false)
        {
            // Cancels any running load, then calls the two-argument overload with its first
            // argument always true.
            StopSearch();
            RestartSearch(true, isNavigateSearch);
        }

        private void StopSearch()
        {
            if (_smartSearchRetriever != null)
            {
                // Only a SmartSearchLoader can be cancelled here; for any other loader type
                // nothing happens.
                SmartSearchLoader loader = _smartSearchRetriever.SequenceLoader as SmartSearchLoader;
                if (loader != null)
                {
                    loader.CancelSearch();
                }
            }
        }

        private void SetSelectedCamera(Guid id, bool triggerRestart)
        {
            // The whole chain is checked for null; when any link is missing, or the id matches no
            // camera, nothing happens.
            if (ControllerManager != null 
                && ControllerManager.ApplicationController != null 
                && ControllerManager.ApplicationController.SystemInformation != null 
                &&ControllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
            {
                Camera selectedCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(id);
                if (selectedCamera != null)
                {

                    // Needs Browse, GetSequences and SmartSearch rights. With triggerRestart the
                    // setter runs (notification, region clear, popup close, restart); without it
                    // only the field is set, as ApplyState needs.
                    if (selectedCamera.CameraAccess.Browse && selectedCamera.CameraAccess.GetSequences && selectedCamera.CameraAccess.SmartSearch)
                    {
                        SelectedCamera selectedCam = new SelectedCamera(selectedCamera.DeviceId, selectedCamera.Name, SequencePreviewCameraState.Ok);
                        if (triggerRestart)
                        {
                            SelectedCamera = selectedCam;
                        }
                        else
                        {
                            _selectedCamera = selectedCam;
                        }
                    }
                    else
                    {
                        string message = null;
                        // Message priority: edge storage playback first, then missing Smart Search
                        // rights; any other refusal, including missing GetSequences rights, is
                        // reported as missing browse rights.
                        if (selectedCamera.EdgeStoragePlayback)
                        {
                            message = Strings.SmartSearchNotAllowedRemotePlaybackEnabled;
                        }
                        else if (!selectedCamera.CameraAccess.SmartSearch)
                        {
                            message = Strings.SmartSearchNotAllowedNoSmartSearchRights;
                        }
                        else
                        {
                            message = Strings.SmartSearchNotAllowedNoBrowseRights;
                        }
                        Window parentWindow = Window.GetWindow(_viewer);
                        VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(parentWindow, message, Strings.MessageBoxCaptionSequenceExplorer);
                    }
                }
            }
        }

        private void TrySetSmartSearchGrid()
        {
            if (CameraViewItem != null)
            {
                // Handlers are removed before the write and added after it. This keeps them from
                // being attached twice over repeated calls, and keeps a grid-changed event raised
                // by this write from reaching the handler and restarting the search.
                ControllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent -= SmartSearchController_CurrentSmartSearchGridChangedEvent;
                ControllerManager.SmartSearchController.ShowGridChangedEvent -= SmartSearchController_ShowGridChangedEvent;
                if (!_smartSearchGridSize.IsEmpty && !String.IsNullOrEmpty(_smartSearchGridMask))
                {
                    ControllerManager.SmartSearchController.SetCurrentSmartSearchGrid(CameraViewItem, _smartSearchGridSize, _smartSearchGridMask);
                }
                ControllerManager.SmartSearchController.ShowGridChangedEvent += SmartSearchController_ShowGridChangedEvent;
                ControllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent += SmartSearchController_CurrentSmartSearchGridChangedEvent;
            }
        }

        private DateTime CalculatePastScope()
        {
            // Same sentinel mapping as in InitializeSequenceRetriever; PastScopeValue must not be
            // null.
            DateTime pastScope = DateTime.MinValue;
            if (PastScopeValue.Value != int.MinValue)
            {
                pastScope = StartTime.Add(TimeSpan.FromHours(PastScopeValue.Value));
            }
            return pastScope;
        }

        private DateTime CalculateFutureScope()
        {
            // Same sentinel mapping as in InitializeSequenceRetriever; FutureScopeValue must not
            // be null.
            DateTime futureScope = DateTime.MaxValue;
            if (FutureScopeValue.Value != int.MaxValue)
            {
                futureScope = StartTime.Add(TimeSpan.FromHours(FutureScopeValue.Value));
            }
            return futureScope;
        }

        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs timeZoneChangedEventArgs)
        {
            // A null argument is ignored and the current zone is kept.
            if (timeZoneChangedEventArgs != null)
            {
                TimeZone = timeZoneChangedEventArgs.NewTimeZone;
            }
        }

        private void SmartSearchController_ShowGridChangedEvent(object sender, EventArgs e)
        {
            // Runs the ShowGrid setter, whose equality check keeps the value from bouncing back to
            // the controller.
            ShowGrid = ControllerManager.SmartSearchController.ShowGrid;
        }

        private void SmartSearchController_CurrentSmartSearchGridChangedEvent(object sender, CurrentSmartSearchGridChangedEventArgs e)
        {
            if (CameraViewItem != null)
            {
                Size gridSize;
                string gridMask;
                ControllerManager.SmartSearchController.GetCurrentSmartSearchGrid(CameraViewItem, out gridSize, out gridMask);
                // An empty mask from the controller is ignored, keeping the remembered grid and
                // not restarting; a non-empty one is remembered for GetState and restarts the
                // search.
                if (!String.IsNullOrEmpty(gridMask))
                {
                    _smartSearchGridSize = gridSize;
                    _smartSearchGridMask = gridMask;
                    RestartSearch();
                }
            }
        }

        private bool _disposed;
        protected override void Dispose(bool disposing)
        {
            // Only the first call cancels the load, detaches the handlers and turns off grid
            // display on the shared controller; later calls only reach base.Dispose.
            if (!_disposed)
            {
                StopSearch();
                if (_timeZoneManager != null)
                {
                    _timeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;
                    _timeZoneManager = null;
                }
                if (ControllerManager != null && ControllerManager.SmartSearchController != null)
                {
                    ControllerManager.SmartSearchController.ShowGridChangedEvent -= SmartSearchController_ShowGridChangedEvent;
                    ControllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent -= SmartSearchController_CurrentSmartSearchGridChangedEvent;
                    ControllerManager.SmartSearchController.ShowGrid = false;
                }
                _viewer = null;
                _disposed = true;
            }
            base.Dispose(true);
        }

        /// <summary>
        /// Created once in the constructor; the SelectedCamera setter closes its popup whenever the
        /// camera changes.
        /// </summary>
        private readonly CameraSearchViewModel _cameraSearch; 
    }
}
