/*
 * Drives the smart search side panel: it decides once whether the feature is available, keeps the
 * panel's options in step with the smart search controller, and tracks the selected camera to
 * enable or disable searching. While active it listens to selection, configuration and grid
 * events, and each path ends in UpdateProperties, which recomputes IsSmartSearchAllowed. Next and
 * Previous build a SmartSearchOperationViewModel from the current grid, browse time and options
 * without starting it; RunSearch starts it and, on a result, moves the browse time to the found
 * image and shows its motion overlay. Close cancels the operation in progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using BrowseController = VideoOS.RemoteClient.Application.Controllers.BrowseController;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// MVVM ViewModel for the Smart Search panel.
    /// </summary>
    public class SmartSearchPanelViewModel : PanelViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the SmartSearchPanelViewModel class.
        /// </summary>
        /// <param name="parentViewModel">View model parent.</param>
        /// <param name="controllerManager">The controller manager.</param>
        /// <remarks><exception cref="ArgumentNullException"></exception></remarks>
        public SmartSearchPanelViewModel(SidePanelsViewModel parentViewModel, IControllerManager controllerManager)
        : base(parentViewModel, controllerManager)
        {
            // Only enable the panel if the server supports it.
            var masterServerType = controllerManager.ServerCommandController.GetMasterServerType();
            int masterServerProtocoVersion = controllerManager.ServerCommandController.GetMasterServerProtocolVersion();
            // Available only when online and the master server is either not Corporate or
            // Corporate with protocol version 7 or lower; for example, a Corporate server at
            // version 8 disables the panel.
            if (!ControllerManager.ApplicationController.IsOffline &&
               ((masterServerType != global::VideoOS.Shared.ServerAPI.ServerTypes.Corporate) ||
               ((masterServerType == global::VideoOS.Shared.ServerAPI.ServerTypes.Corporate) && (masterServerProtocoVersion <= 7))))
            {
                IsAvailable = true;
            }
            else
            {
                // The early return leaves every command null and skips InitValues, and
                // UpdateProperties returns at once while IsAvailable is false, so an unavailable
                // panel never reads cameras or options.
                IsAvailable = false;
                return;
            }

            // Next searches forward and Previous backward from the current browse time; both only
            // prepare an operation, and the search itself starts through RunSearch.
            _nextCommand = new DelegateCommand(_ => StartSmartSearch(true));
            _previousCommand = new DelegateCommand(_ => StartSmartSearch(false));
            _closeCommand = new DelegateCommand(_ => Close());
            _resetCommand = new DelegateCommand(_ => ControllerManager.SmartSearchController.ClearExcludeRegion());            
            _runSearchCommand = new DelegateCommand(_ => RunSearch());

            InitValues();
            // The selected camera is read here as well, so IsSmartSearchAllowed is computed at
            // construction, before any event subscription.
            UpdateSelectedViewItem();
        }

        /// <summary>
        /// Called when the activate button has been clicked.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            // Events are attached only while the panel is active and detached in OnDeactivated;
            // each subscription here needs a matching removal there, or the controllers keep
            // calling into an inactive panel.
            ControllerManager.ApplicationController.SelectedViewItemChangedEvent += ApplicationController_SelectedViewItemChangedEvent;
            ControllerManager.ApplicationController.ConfigurationChangedEvent += new EventHandler(ApplicationController_ConfigurationChangedEvent);
            ControllerManager.SmartSearchController.ShowGridChangedEvent += new EventHandler(SmartSearchController_ShowGridChangedEvent);
            ControllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent += SmartSearchController_CurrentSmartSearchGridChangedEvent;

            // The selection is re-read on both activation and deactivation, because selection
            // changes are not observed while the panel is inactive.
            UpdateSelectedViewItem();
        }

        /// <summary>
        /// Called when the deactivate button has been clicked.
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            ControllerManager.ApplicationController.SelectedViewItemChangedEvent -= ApplicationController_SelectedViewItemChangedEvent;
            ControllerManager.ApplicationController.ConfigurationChangedEvent -= ApplicationController_ConfigurationChangedEvent;
            ControllerManager.SmartSearchController.ShowGridChangedEvent -= SmartSearchController_ShowGridChangedEvent;
            ControllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent -= SmartSearchController_CurrentSmartSearchGridChangedEvent;

            UpdateSelectedViewItem();
        }

        /// <summary>
        /// Gets or sets the current smart search operation.
        /// </summary>
        public SmartSearchOperationViewModel SmartSearchOperation
        {
            get { return _smartSearchOperation; }
            set { SetProperty(ref _smartSearchOperation, value, () => SmartSearchOperation); }
        }

        /// <summary>
        /// Gets or sets the current smart search value.
        /// </summary>
        public bool IsSmartSearchAllowed
        {
            get { return _isSmartSearchAllowed; }
            set { SetProperty(ref _isSmartSearchAllowed, value, () => IsSmartSearchAllowed); }
        }

        /// <summary>
        /// Gets the available list of sensitivity option values for data binding.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822", Justification = "We need instance member to enable data binding.")]
        public IEnumerable<LabeledValue> SensitivityOptions
        {
            // Builds a new collection from the enum values on every read.
            get { return LabeledValueCollection.FromEnum(typeof(SmartSearchSensitivityOption)); }
        }

        /// <summary>
        /// Gets the available list of search inverval option values for data binding.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822", Justification = "We need instance member to enable data binding.")]
        public IEnumerable<LabeledValue> IntervalOptions
        {
            get { return LabeledValueCollection.FromEnum(typeof(SmartSearchIntervalOption)); }
        }

        /// <summary>
        /// Gets or sets the selected sensitivity option value.
        /// </summary>
        public SmartSearchSensitivityOption SelectedSensitivity
        {
            get { return _selectedSensitivity; }
            set { SetProperty(ref _selectedSensitivity, value, () => SelectedSensitivity); }
        }

        /// <summary>
        /// Gets or sets the selected search interval option value.
        /// </summary>
        public SmartSearchIntervalOption SelectedInterval
        {
            get { return _selectedInterval; }
            set { SetProperty(ref _selectedInterval, value, () => SelectedInterval); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid is visible.
        /// </summary>
        public bool ShowGrid
        {
            get { return _showGrid; }
            set
            {
                // The value is pushed to the controller only when SetProperty reports a change;
                // the controller's ShowGridChangedEvent then copies its value back through this
                // setter.
                if (SetProperty(ref _showGrid, value, () => ShowGrid))
                {
                    ControllerManager.SmartSearchController.ShowGrid = value;
                    UpdateProperties();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether include search area is selected.
        /// </summary>
        public bool IncludeSearchArea
        {
            get { return _includeSearchArea; }
            set
            {
                if (SetProperty(ref _includeSearchArea, value, () => IncludeSearchArea))
                {
                    // Including the search area maps to selecting outside the exclude regions, and
                    // turning it off maps to no selection. The field starts false, so the first
                    // InitValues call changes it to true and the controller receives
                    // OutsideExcludeRegions at construction.
                    ControllerManager.SmartSearchController.ExcludeRegionsSelectState = value ? Controllers.SmartSearchController.ExcludeRegionsSelectStateType.OutsideExcludeRegions : Controllers.SmartSearchController.ExcludeRegionsSelectStateType.NoSelection;
                }
            }
        }

        /// <summary>
        /// Add the next button to binding data.
        /// </summary>
        public ICommand NextCommand
        {
            get { return _nextCommand; }
        }

        /// <summary>
        /// Add the previous button to binding data.
        /// </summary>
        public ICommand PreviousCommand
        {
            get { return _previousCommand; }
        }

        /// <summary>
        /// Add the close button to binding data.
        /// </summary>
        public ICommand CloseCommand
        {
            get { return _closeCommand; }
        }

        /// <summary>
        /// Add the search button to binding data.
        /// </summary>
        public ICommand RunSearchCommand
        {
            get { return _runSearchCommand; }
        }

        /// <summary>
        /// Add the reset button to binding data.
        /// </summary>
        public ICommand ResetCommand
        {
            get { return _resetCommand; }
        }
        
        /// <summary>
        /// Gets a value indicating that the excluded region been reseted
        /// </summary>
        public bool IsSearchAreaInvalid
        {
            get { return _isSearchAreaInvalid; }
            set { SetProperty(ref _isSearchAreaInvalid, value, () => IsSearchAreaInvalid); }
        }

        /// <summary>
        /// Setting the flag and clearing it at once raises two change notifications, so a bound
        /// view sees a true-then-false pulse while the property ends false.
        /// </summary>
        private void TriggerSearchAreaInvalidChange()
        {
            IsSearchAreaInvalid = true;
            IsSearchAreaInvalid = false;
        }

        private void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            UpdateSelectedViewItem();
        }

        /// <summary>
        /// Unhooks the previous camera item before hooking the new one, so at most one camera
        /// item's CameraIdChangedEvent feeds this panel; a selection that is not a CameraViewItem
        /// leaves _selectedCameraViewItem null and disables searching.
        /// </summary>
        private void UpdateSelectedViewItem()
        {
            if (_selectedCameraViewItem != null)
            {
                _selectedCameraViewItem.CameraIdChangedEvent -= _selectedCameraViewItem_CameraIdChangedEvent;
            }
            _selectedCameraViewItem = ControllerManager.ApplicationController.SelectedViewItem as CameraViewItem;
            if (_selectedCameraViewItem != null)
            {
                _selectedCameraViewItem.CameraIdChangedEvent += _selectedCameraViewItem_CameraIdChangedEvent;
            }
            UpdateProperties();
        }

        private void _selectedCameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
        {
            UpdateProperties();
        }

        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            // A configuration change re-reads ShowGrid from the controller, resets the options to
            // Medium sensitivity and the All interval, and re-checks camera permissions.
            InitValues();
            UpdateProperties();
        }

        private void SmartSearchController_ShowGridChangedEvent(object sender, EventArgs e)
        {
            ShowGrid = ControllerManager.SmartSearchController.ShowGrid;
        }

        private void SmartSearchController_CurrentSmartSearchGridChangedEvent(object sender, CurrentSmartSearchGridChangedEventArgs e)
        {
            // Grid changes for other camera items are ignored; only the selected item's grid
            // triggers a refresh.
            if (ControllerManager.ApplicationController.SelectedViewItem == e.CameraViewItem)
            {
                UpdateProperties();
            }
        }

        private void Close()
        {
            // Cancelling completes the operation's task as canceled, so if RunSearch started it,
            // the continuation clears SmartSearchOperation; an operation that was never started
            // keeps its place here.
            if (SmartSearchOperation != null)
            {
                SmartSearchOperation.Close();
            }
        }

        /// <summary>
        /// Initialize the values for the view model.
        /// </summary>
        protected void InitValues()
        {
            ShowGrid = ControllerManager.SmartSearchController.ShowGrid;
            IncludeSearchArea = true;

            SelectedSensitivity = SmartSearchSensitivityOption.Medium;
            SelectedInterval = SmartSearchIntervalOption.All;
        }

        /// <summary>
        /// Update properties when some of the master properties change.
        /// </summary>
        protected void UpdateProperties()
        {
            if (!IsAvailable)
            {
                return;
            }
            
            bool enabled = false;
            if (_selectedCameraViewItem != null)
            {                
                Camera camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_selectedCameraViewItem.CameraId);
                // Searching is allowed only for an existing camera with smart search access whose
                // Ipix and panoramic lens modes are both off; any other case, a camera id missing
                // from the configuration included, leaves it false.
                if ((camera != null) && camera.CameraAccess.SmartSearch && !camera.IpixSettings.IpixEnabled && !camera.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    enabled = true;
                }
            }
            IsSmartSearchAllowed = enabled;
        }

        /// <summary>
        /// Starts a smart search operation.
        /// </summary>
        /// <param name="forward">Indicates if search is done searching forwards or backwards in time</param>
        protected void StartSmartSearch(bool forward)
        {
            // Nothing is prepared unless the selected view item is a camera item, and any earlier
            // SmartSearchOperation is kept.
            if (!(ControllerManager.ApplicationController.SelectedViewItem is CameraViewItem))
            {
                return;
            }

            // If in playback mode already, then go to live first
            if (ControllerManager.BrowseController.PlaybackMode != BrowseController.PlaybackModeType.Stop)
            {
                ControllerManager.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Stop, true);
            }

            System.Drawing.Size searchMaskSize;
            string searchMask;
            // Reads the selected camera's grid as a size and a mask string that must hold one
            // character per cell.
            ControllerManager.SmartSearchController.GetCurrentSmartSearchGrid((CameraViewItem)ControllerManager.ApplicationController.SelectedViewItem, out searchMaskSize, out searchMask);

            // The grid is rejected when a dimension is not positive, when the string length
            // differs from width times height, or when it holds no '0' character. For example, a 4
            // by 3 grid needs exactly 12 characters, and a 12-character string with no '0' is
            // rejected; the view then gets the invalid-area pulse and no operation is created.
            if ((searchMaskSize.Width <= 0) || (searchMaskSize.Height <= 0) || (searchMaskSize.Width * searchMaskSize.Height != searchMask.Length) || (searchMask.IndexOf('0') == -1))
            {
                TriggerSearchAreaInvalidChange();
                return;
            }

            var imageMask = new ImageMask();
            imageMask.Size = new VideoOS.Common.Proxy.Recorder.Size()
            {
                Width = searchMaskSize.Width,
                Height = searchMaskSize.Height
            };
            imageMask.Mask = searchMask;

            // The operation is created but not started. EndTime is DateTime.MaxValue for forward
            // and DateTime.MinValue for backward, which is how the operation tells the two
            // directions apart when the search end is reached; the result motion mask is fixed at
            // 320 by 200.
            this.SmartSearchOperation = new SmartSearchOperationViewModel()
            {
                TimeZone = ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone,
                CameraId = ((CameraViewItem)ControllerManager.ApplicationController.SelectedViewItem).CameraId,
                ControllerManager = ControllerManager,
                BeginTime = GetBrowseTime(),
                EndTime = forward ? DateTime.MaxValue : DateTime.MinValue,
                Sensitivity = SelectedSensitivity,
                SearchInterval = SelectedInterval,
                SearchMask = imageMask,
                IgnoreInitialMotion = true,
                ResultMotionMaskWidth = 320,
                ResultMotionMaskHeight = 200
            };
        }

        private void RunSearch()
        {
            if  (this.SmartSearchOperation != null)
            {
                // The continuation runs on the synchronization context of the caller, so RunSearch
                // must be called on the UI thread; TaskScheduler.FromCurrentSynchronizationContext
                // throws when the calling thread has no context.
                this.SmartSearchOperation.StartAsync().ContinueWith(
                    t =>
                    {
                        // Only a task completed with a non-null result moves the browse time and
                        // sets the overlay; a canceled task, as after Close, goes straight to
                        // clearing the operation.
                        if (t.IsCompleted && !t.IsCanceled && !t.IsFaulted)
                        {
                            SmartSearchResult result = t.Result;
                            if (result != null)
                            {
                                DateTime imageTime = result.ImageTime;
                                // The browse position is set 10 ms after the result's image time;
                                // for example, 12:00:00.000 becomes 12:00:00.010.
                                imageTime = imageTime.AddMilliseconds(10.0);
                                SetBrowseTime(imageTime);
                                ControllerManager.SmartSearchController.SetMotionOverlay(result.MotionMask);
                            }
                        }

                        // This runs on every outcome, so the panel drops the finished or canceled
                        // operation, and the next Next or Previous builds a fresh one.
                        this.SmartSearchOperation = null;
                    },
                    CancellationToken.None,
                    TaskContinuationOptions.ExecuteSynchronously,
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private DateTime GetBrowseTime()
        {
            // When the selected camera's main window content holder is in async browse mode, its
            // own browse time is used; otherwise the time comes from BrowseController.
            // SetBrowseTime makes the same choice, so a search starts from and lands on the same
            // timeline.
            CameraViewItem cameraViewItem = ControllerManager.ApplicationController.SelectedViewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                CameraContentHolder cameraContentHolder = cameraViewItem.GetMainWindowContentHolder() as CameraContentHolder;
                if (cameraContentHolder != null && cameraContentHolder.AsyncBrowseMode)
                {
                    return cameraContentHolder.AsyncBrowseTime;
                }
            }
            return ControllerManager.BrowseController.BrowseTime;
        }

        private void SetBrowseTime(DateTime browsetime)
        {
            CameraViewItem cameraViewItem = ControllerManager.ApplicationController.SelectedViewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                CameraContentHolder cameraContentHolder = cameraViewItem.GetMainWindowContentHolder() as CameraContentHolder;
                if (cameraContentHolder != null && cameraContentHolder.AsyncBrowseMode)
                {
                    cameraContentHolder.AsyncBrowseTime = browsetime;
                    return;
                }
            }
            ControllerManager.BrowseController.SetBrowseTime(browsetime, true);
        }

        private bool _showGrid;
        private bool _includeSearchArea;
        private bool _isSmartSearchAllowed;
        private bool _isSearchAreaInvalid;
        private DelegateCommand _nextCommand;
        private DelegateCommand _previousCommand;
        private DelegateCommand _closeCommand;
        private DelegateCommand _resetCommand;
        private DelegateCommand _runSearchCommand;
        private SmartSearchSensitivityOption _selectedSensitivity;
        private SmartSearchIntervalOption _selectedInterval;
        /// <summary>
        /// Null when no operation is prepared; set by StartSmartSearch and cleared by the
        /// continuation in RunSearch.
        /// </summary>
        private SmartSearchOperationViewModel _smartSearchOperation;
        private CameraViewItem _selectedCameraViewItem;
    }
}
