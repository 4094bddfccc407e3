/*
 * Region-selection filter editor: a view model set as `DataContext` holds the cameras and their
 * selected regions. Call order is `Init`, which builds the view model and maps the display mode,
 * then `Initialize` with a workroom, which feeds the view model and shows texts and the
 * region-limit warning. The camera list is filtered by the search box text, and a title shows the
 * count of cameras with regions against the limit. 300 ms after loading, a smart-search timeline
 * is built whose camera follows the view model's selected camera and whose view item flows back
 * into it. `Close` unhooks the view-model events and disposes the view model if it is disposable.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Views.Controls;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria {
	internal partial class RegionSelectionAttributeEditControl : ICloseableFilterEditControl, IWorkroomInjector {
		private readonly CollectionViewSource _filteredCamerasViewSource;
		/// <summary>
		/// Created on the first `Loaded` and dropped on `Unloaded`, so a later `Loaded` starts a
		/// new one.
		/// </summary>
		private DispatcherTimer _delayLoadDispatcherTimer;
		/// <summary>
		/// Carries the filter configuration's `MaximumRegionsAllowed`; `int.MaxValue` is treated as
		/// no limit.
		/// </summary>
		private RegionSelectionCameraListItemHelper _regionSelectionCameraListItemHelper;
		[NotNull]
		private IWorkroom _workroom;
		
		/// <summary>
		/// Casts `DataContext` on every access, so it is valid only after `Init` has set
		/// `DataContext`.
		/// </summary>
		private IRegionSelectionAttributeEditControlViewModel<DrarivelRegionSelectionAdapter, RegionSelectionFilterValue> ViewModel => (IRegionSelectionAttributeEditControlViewModel<DrarivelRegionSelectionAdapter, RegionSelectionFilterValue>)DataContext;
		
		public event EventHandler CloseRequested;

		public RegionSelectionAttributeEditControl() {
			InitializeComponent();
			_filteredCamerasViewSource = (CollectionViewSource)FindResource("FilteredCameras");
		}
		
		/// <summary>
		/// The view model is created before `base.Init`. `Advanced` display mode becomes
		/// `Requested` and `Basic` becomes `Default`; other modes are left unchanged.
		/// </summary>
		public override void Init() {
			_regionSelectionCameraListItemHelper = new RegionSelectionCameraListItemHelper(((RegionSelectionFilterConfiguration)FilterConfiguration).MaximumRegionsAllowed);
			DataContext = CreateDataContext(_regionSelectionCameraListItemHelper);
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;

			var config = (RegionSelectionFilterConfiguration)FilterConfiguration;
			if (config.DisplayMode == EditControlDisplayMode.Advanced) {
				config.DisplayMode = EditControlDisplayMode.Requested;
			}

			if (config.DisplayMode == EditControlDisplayMode.Basic) {
				config.DisplayMode = EditControlDisplayMode.Default;
			}

			base.Init();
		}
		
		/// <summary>
		/// Uses `ViewModel`, so it must follow `Init`. The camera list and title are filled right
		/// after the view model is initialized.
		/// </summary>
		public void Initialize([NotNull] IWorkroom workroom) {
			workroom.NullCheck();
			_workroom = workroom;

			ViewModel.Initialize(_workroom, SearchScope, (RegionSelectionFilterValue)FilterValue);
			ViewModel.SelectedCameraValuesChanged += ViewModelOnSelectedCameraValuesChanged;
			UpdateCameraList();

			var config = (RegionSelectionFilterConfiguration)FilterConfiguration;
			if (!string.IsNullOrWhiteSpace(config.HintText)) {
				HintText.Text = config.HintText;
			}

			if (!string.IsNullOrWhiteSpace(config.HeaderText)) {
				HeaderText.Text = config.HeaderText;
			}

			// The warning appears only when a limit is set and there are more cameras than it
			// allows; for example, limit 3 with 5 cameras. A configured warning is used as a
			// format string with the limit as its argument, and if formatting throws
			// `FormatException` the raw text is shown instead.
			if (_regionSelectionCameraListItemHelper.MaxRegionsAllowed != int.MaxValue) {
				if (ViewModel.Cameras.Count > _regionSelectionCameraListItemHelper.MaxRegionsAllowed) {
					if (!string.IsNullOrWhiteSpace(config.MaximumRegionsReachedWarning)) {
						try {
							MaximumRegionsReachedWarning.Text = string.Format(CultureInfo.CurrentCulture, config.MaximumRegionsReachedWarning, _regionSelectionCameraListItemHelper.MaxRegionsAllowed);
						} catch (FormatException) {
							MaximumRegionsReachedWarning.Text = config.MaximumRegionsReachedWarning;
						}
					} else {
						MaximumRegionsReachedWarning.Text = string.Format(CultureInfo.CurrentCulture, Strings.RegionSelectionAttributeEditControlSelectionWarning, _regionSelectionCameraListItemHelper.MaxRegionsAllowed);
					}
					MaximumRegionsReachedWarningPanel.Visibility = Visibility.Visible;
				}
			}
		}

		public override void Close() {
			ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
			ViewModel.SelectedCameraValuesChanged -= ViewModelOnSelectedCameraValuesChanged;
			if (ViewModel is IDisposable disposable) {
				disposable.Dispose();
			}
		}
		
		private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if (e.PropertyName == nameof(ViewModel.SelectedCamera)) {
				UpdateSmartSearchCameraTimelineCamera();
			}
		}

		/// <summary>
		/// `Loaded` can fire more than once, and the null check keeps a single timer. The timeline
		/// is built on the first tick rather than during loading.
		/// </summary>
		private void RegionSelectionAttributeEditControl_OnLoaded(object sender, RoutedEventArgs e) {
			if (_delayLoadDispatcherTimer == null) {
				_delayLoadDispatcherTimer = new DispatcherTimer();
				_delayLoadDispatcherTimer.Interval = TimeSpan.FromMilliseconds(300);
				_delayLoadDispatcherTimer.Tick += _delayLoadDispatcherTimer_Tick;
				_delayLoadDispatcherTimer.Start();
			}
		}

		/// <summary>
		/// Stops and drops the timer so the next load starts a fresh delay, and turns off the
		/// smart-search grid.
		/// </summary>
		private void RegionSelectionAttributeEditControl_OnUnloaded(object sender, RoutedEventArgs e) {
			if (_delayLoadDispatcherTimer != null) {
				_delayLoadDispatcherTimer.Stop();
				_delayLoadDispatcherTimer.Tick -= _delayLoadDispatcherTimer_Tick;
				_delayLoadDispatcherTimer = null;
			}

			_workroom.SmartSearchController.ShowGrid = false;
		}

		/// <summary>
		/// One-shot: the timer stops itself first. The timeline gets the view model's time, then
		/// the current camera via `UpdateSmartSearchCameraTimelineCamera`.
		/// </summary>
		private void _delayLoadDispatcherTimer_Tick(object sender, EventArgs e) {
			_delayLoadDispatcherTimer.Stop();
			var smartSearchCameraTimeline = new SmartSearchCameraTimeline(_workroom);
			smartSearchCameraTimeline.Time = ViewModel.Time;
			smartSearchCameraTimeline.CameraViewItemChanged += SmartSearchCameraTimeline_CameraViewItemChanged;
			_smartSearchCameraTimelineContentControl.Content = smartSearchCameraTimeline;
			UpdateSmartSearchCameraTimelineCamera();
		}

		private void SmartSearchCameraTimeline_CameraViewItemChanged(object sender, EventArgs e) {
			if (_smartSearchCameraTimelineContentControl.Content is SmartSearchCameraTimeline smartSearchCameraTimeline) {
				ViewModel.CameraViewItem = smartSearchCameraTimeline.CameraViewItem;
			}
		}

		private void UpdateSmartSearchCameraTimelineCamera() {
			if (_smartSearchCameraTimelineContentControl.Content is SmartSearchCameraTimeline smartSearchCameraTimeline) {
				// `Guid.Empty` is used when no camera is selected.
				smartSearchCameraTimeline.CameraId = ViewModel.SelectedCamera != null ? ViewModel.SelectedCamera.CameraId : Guid.Empty;
			}
		}

		private IRegionSelectionAttributeEditControlViewModel<DrarivelRegionSelectionAdapter, RegionSelectionFilterValue> CreateDataContext(RegionSelectionCameraListItemHelper helper) {
			return new RegionSelectionAttributeEditControlViewModel<DrarivelRegionSelectionAdapter, RegionSelectionFilterValue>(helper);
		}

		private void ViewModelOnSelectedCameraValuesChanged(object sender, EventArgs e) {
			UpdateCameraList();
		}

		/// <summary>
		/// Empty search text leaves every camera accepted. Otherwise the camera name must contain
		/// the trimmed text, ignoring case.
		/// </summary>
		private void FilteredCameras_OnFilter(object sender, FilterEventArgs e) {
			if (string.IsNullOrEmpty(_searchTextBox.Text)) {
				return;
			}

			var entry = (ICameraListItem<DrarivelRegionSelectionAdapter>)e.Item;

			e.Accepted = entry.CameraName.ToUpper(System.Globalization.CultureInfo.CurrentCulture).Contains(_searchTextBox.Text.Trim().ToUpper(System.Globalization.CultureInfo.CurrentCulture));
		}

		/// <summary>
		/// The title shows the selected count against the smaller of the camera count and the
		/// limit. For example, 5 cameras, limit 3 and 2 with regions gives 2 and 3; with no limit
		/// and 4 cameras the second number is 4.
		/// </summary>
		private void UpdateCameraList() {
			var maxRegionsAllowed = Math.Min(ViewModel.Cameras.Count, _regionSelectionCameraListItemHelper.MaxRegionsAllowed);
			var numberOfSelectedItems = ViewModel.Cameras.Count(r => r.RegionSelection.HasSelectedRegion);
			_selectedCamerasTitle.Text = string.Format(CultureInfo.CurrentCulture, Strings.RegionSelectionAttributeEditControlSelectionText, numberOfSelectedItems, maxRegionsAllowed);

			_filteredCamerasViewSource?.View?.Refresh();
		}

		/// <summary>
		/// Each text change refreshes both the title and the filtered camera view.
		/// </summary>
		private void SearchTextBox_OnTextChanged(object sender, TextChangedEventArgs e) {
			UpdateCameraList();
		}

		private void ClearSearchTextButton_OnClick(object sender, RoutedEventArgs e) {
			_searchTextBox.Clear();
		}

		/// <summary>
		/// Only raises `CloseRequested`; the handler of that event decides what closing means.
		/// </summary>
		private void ButtonBase_OnClick(object sender, RoutedEventArgs e) {
			CloseRequested?.Invoke(this, EventArgs.Empty);
		}
	}
}
