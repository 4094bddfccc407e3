/*
 * Hosts the smart search filter editor: a camera list with per-camera region selection, a search
 * box that filters that list by name, and a camera timeline. Init builds the view model as
 * DataContext. Initialize must follow it, since it hands the workroom, search scope and filter
 * value to that view model. The timeline is created 300 ms after Loaded by a one-shot dispatcher
 * timer and is told the selected camera whenever SelectedCamera changes; its CameraViewItem flows
 * back into the view model. Unloaded cancels a pending timer and turns off the workroom's smart
 * search grid.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.SequencePreview;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Views.Controls;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.UI.Common.WPF.Controls.SearchFilterControls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.SearchAgents.Shared;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria
{
    internal partial class SmartSearchFilterEditControl : ICloseableFilterEditControl, IWorkroomInjector
    {
        /// <summary>
        /// This is the "FilteredCameras" resource looked up in the constructor; refreshing its view
        /// re-runs FilteredCameras_OnFilter on each camera.
        /// </summary>
        private readonly CollectionViewSource _filteredCamerasViewSource;
        /// <summary>
        /// Non-null from Loaded until Unloaded; because Tick only stops it, a second Loaded without
        /// an Unloaded in between does not build another timeline.
        /// </summary>
        private DispatcherTimer _delayLoadDispatcherTimer;

        /// <summary>
        /// Casts DataContext on every access, so it is only usable after Init has assigned it.
        /// </summary>
        private IRegionSelectionAttributeEditControlViewModel<SmartSearchRegionSelectionAdapter, SmartSearchFilterValue> ViewModel =>
            (IRegionSelectionAttributeEditControlViewModel<SmartSearchRegionSelectionAdapter, SmartSearchFilterValue>) DataContext;

        /// <summary>
        /// Assigned by Initialize; Unloaded dereferences it, so Initialize has to run before the
        /// control unloads.
        /// </summary>
        [NotNull]
        private IWorkroom _workroom;

        public event EventHandler CloseRequested;

        public SmartSearchFilterEditControl()
        {
            InitializeComponent();
            _filteredCamerasViewSource = (CollectionViewSource)FindResource("FilteredCameras");
        }

        public override void Init()
        {
            DataContext = CreateDataContext();

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            // The two checks run in order: DropDown becomes Both and Control becomes
            // TogglableControl, so neither the plain drop-down nor the plain control mode
            // survives; Both and other modes are left as they are.
            if (FilterConfiguration.DisplayMode == EditControlDisplayMode.DropDown)
            {
                FilterConfiguration.DisplayMode = EditControlDisplayMode.Both;
            }
            if (FilterConfiguration.DisplayMode == EditControlDisplayMode.Control)
            {
                FilterConfiguration.DisplayMode = EditControlDisplayMode.TogglableControl;
            }
            base.Init();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.SelectedCamera))
            {
                UpdateSmartSearchCameraTimelineCamera();
            }
        }

        private void SmartSearchFilterEditControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_delayLoadDispatcherTimer == null)
            {
                _delayLoadDispatcherTimer = new DispatcherTimer();
                _delayLoadDispatcherTimer.Interval = TimeSpan.FromMilliseconds(300);
                _delayLoadDispatcherTimer.Tick += _delayLoadDispatcherTimer_Tick;
                _delayLoadDispatcherTimer.Start();
            }
        }

        private void SmartSearchFilterEditControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_delayLoadDispatcherTimer != null)
            {
                _delayLoadDispatcherTimer.Stop();
                _delayLoadDispatcherTimer.Tick -= _delayLoadDispatcherTimer_Tick;
                _delayLoadDispatcherTimer = null;
            }

            _workroom.SmartSearchController.ShowGrid = false;
        }
        /// <summary>
        /// Stops the timer first so the timeline is built once per load. It wires
        /// CameraViewItemChanged before showing the timeline and then pushes the current camera,
        /// because any SelectedCamera change before this point found no timeline to update.
        /// </summary>
        private void _delayLoadDispatcherTimer_Tick(object sender, EventArgs e)
        {
            _delayLoadDispatcherTimer.Stop();

            SmartSearchCameraTimeline smartSearchCameraTimeline = new SmartSearchCameraTimeline(_workroom);
            smartSearchCameraTimeline.Time = ViewModel.Time;
            smartSearchCameraTimeline.CameraViewItemChanged += SmartSearchCameraTimeline_CameraViewItemChanged;
            _smartSearchCameraTimelineContentControl.Content = smartSearchCameraTimeline;

            UpdateSmartSearchCameraTimelineCamera();
        }

        private void SmartSearchCameraTimeline_CameraViewItemChanged(object sender, EventArgs e)
        {
            SmartSearchCameraTimeline smartSearchCameraTimeline = _smartSearchCameraTimelineContentControl.Content as SmartSearchCameraTimeline;
            if (smartSearchCameraTimeline != null)
            {
                ViewModel.CameraViewItem = smartSearchCameraTimeline.CameraViewItem;
            }
        }

        /// <summary>
        /// Does nothing until the delayed timeline exists; with no camera selected the timeline
        /// gets Guid.Empty.
        /// </summary>
        private void UpdateSmartSearchCameraTimelineCamera()
        {
            SmartSearchCameraTimeline smartSearchCameraTimeline = _smartSearchCameraTimelineContentControl.Content as SmartSearchCameraTimeline;
            if (smartSearchCameraTimeline != null)
            {
                smartSearchCameraTimeline.CameraId = ViewModel.SelectedCamera != null ? ViewModel.SelectedCamera.CameraId : Guid.Empty;
            }
        }

        private IRegionSelectionAttributeEditControlViewModel<SmartSearchRegionSelectionAdapter, SmartSearchFilterValue> CreateDataContext()
        {
            var smartSearchCameraListItemHelper = new SmartSearchCameraListItemHelper();

            return new RegionSelectionAttributeEditControlViewModel<SmartSearchRegionSelectionAdapter, SmartSearchFilterValue>(smartSearchCameraListItemHelper);
        }

        private void ViewModelOnSelectedCameraValuesChanged(object sender, EventArgs e)
        {
            UpdateCameraList();
        }

        /// <summary>
        /// An empty box leaves e.Accepted at its default, so every camera shows. Otherwise the
        /// match is a case-insensitive substring test in the current culture on the trimmed search
        /// text, e.g. " lobby " accepts "Main Lobby".
        /// </summary>
        private void FilteredCameras_OnFilter(object sender, FilterEventArgs e)
        {
            if (string.IsNullOrEmpty(_searchTextBox.Text))
            {
                return;
            }

            var cameraListItem = (ICameraListItem<SmartSearchRegionSelectionAdapter>)e.Item;

            e.Accepted = cameraListItem.CameraName.ToUpper(CultureInfo.CurrentCulture).Contains(_searchTextBox.Text.Trim().ToUpper(CultureInfo.CurrentCulture));
        }
        /// <summary>
        /// Counts cameras whose region selection has a selected region, e.g. 3 of 10, and formats
        /// both counts into the title. It then refreshes the filtered view so the name filter is
        /// applied again.
        /// </summary>
        private void UpdateCameraList()
        {
            int totalCameraCount = ViewModel.Cameras.Count;
            int selectedCameraCount = ViewModel.Cameras.Count(r => r.RegionSelection.HasSelectedRegion);

            _selectedCamerasTitle.Text = string.Format(CultureInfo.CurrentCulture, Strings.SmartSearchFilterEditControlSelectionText,
                                                    selectedCameraCount, totalCameraCount);
            _filteredCamerasViewSource?.View?.Refresh();
        }
        private void SearchTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateCameraList();
        }

        private void ClearSearchTextButton_OnClick(object sender, RoutedEventArgs e)
        {
            _searchTextBox.Clear();
        }

        /// <summary>
        /// Runs after Init, whose DataContext it uses; the list title is computed once here and
        /// again on each selection change or search text change.
        /// </summary>
        public void Initialize([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            _workroom = workroom;

            ViewModel.Initialize(_workroom, SearchScope, (SmartSearchFilterValue)FilterValue);
            ViewModel.SelectedCameraValuesChanged += ViewModelOnSelectedCameraValuesChanged;
            UpdateCameraList();
        }

        /// <summary>
        /// Undoes the SelectedCameraValuesChanged hook from Initialize and disposes the view model
        /// when it implements IDisposable.
        /// </summary>
        public override void Close()
        {
            ViewModel.SelectedCameraValuesChanged -= ViewModelOnSelectedCameraValuesChanged;
            (ViewModel as IDisposable)?.Dispose();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
