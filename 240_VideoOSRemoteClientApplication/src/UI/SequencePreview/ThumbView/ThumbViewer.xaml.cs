/*
 * Shows a scrollable strip of recorded-sequence thumbnails for the selected search tab beside a
 * larger preview. It supports thumb resizing, speed-controlled scrolling and a calendar popup for
 * jumping to a time. Choosing a tab detaches and closes the old sequence retriever, subscribes to
 * the new one and resets the smooth scroller. The scroller asks for items by index range, which
 * starts or steers the retriever; its results then update the cached items in place. Clicking an
 * item sends it to the preview control and to the view model's navigation time. Initialize needs
 * the view model already in DataContext, and Close tears everything down.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.SequencePreview;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.SearchTab;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels.SequenceSearchViewModels;
using VideoOS.RemoteClient.Application.UI.SequencePreview.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Data;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.UI.Common.WPF.ContinuousSlider;
using VideoOS.UI.Common.WPF.SmoothScroller;
using VideoOS.UI.Common.WPF.Utils.DateTimePicker;
using VideoOS.UI.Common.WPF.Utils.Threading;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
	/// <summary>
	/// Interaction logic for ThumbViewer.xaml
	/// </summary>
	public partial class ThumbViewer : UserControl
	{
		/// <summary>
		/// Cache of thumb items keyed by scroller index. SmoothScroller_GetItemsEvent replaces it
		/// with just the requested range, so retriever results for indexes outside that range find
		/// no entry and are dropped.
		/// </summary>
		private Dictionary<int, RecordingItemData> _recordingItemDataDataDictionary = new Dictionary<int, RecordingItemData>();
		/// <summary>
		/// Because it is static, this lock is shared by every ThumbViewer instance, so
		/// construction, Initialize, Suspend and Shutdown of all viewers run one at a time.
		/// </summary>
		private static readonly object _initCloseLock = new object();
		private SequenceExplorerViewModel _viewModel;
		/// <summary>
		/// Stays false until the view model has initialized the current retriever for a visible
		/// range. While it is false, each item request retries that initialization instead of
		/// calling SetVisibleIndexes.
		/// </summary>
		private bool _sequenceRetrieverHasBeenInitialized = false;
		/// <summary>
		/// Lets the index 0 thumb be auto-selected only once after each scroller reset, when its
		/// first result arrives.
		/// </summary>
		private bool _initialSelectDone = false;

		private DateTimePicker _picker = new DateTimePicker();
		private Popup _calendarPopup = new Popup();

		private RecordingItemData _selectedRecordingItemData = null;

		/// <summary>
		/// JPEG bytes of the theme's loading and warning images, rebuilt on theme change.
		/// Placeholders use the loading image and failed thumbs use the warning image.
		/// </summary>
		private byte[] _imageLoading;
		private byte[] _yellowWarning;
		/// <summary>
		/// Placeholder items are built with _loadingCamera, and thumbs that came back with an error
		/// get _errorCamera as their ErrorId. The results handler compares ErrorId with Guid.Empty
		/// to detect a switch between error and image.
		/// </summary>
		private readonly Guid _loadingCamera = new Guid("6415A77A-531E-49e6-88C9-4FD4F2C67099");
		private readonly Guid _errorCamera = new Guid("C9F8B4B0-08AE-4a3f-B462-5CBEC9AA71CA");

		/// <summary>
		/// Thresholds on the move slider, set by CalculateSlidingValues. The drag handler maps the
		/// band the value falls in to a scroll speed, and scrolling stops between _deadZoneBottom
		/// and _deadZoneTop.
		/// </summary>
		private double _moveSlide90;
		private double _moveSlide80;
		private double _moveSlide70;
		private double _moveSlide60;
		private double _moveSlide50;
		private double _moveSlide40;
		private double _moveSlide30;
		private double _moveSlide20;
		private double _moveSlide10;
		private double _deadZoneTop;
		private double _deadZoneBottom;
		private RepeatButton _leftRepeatButton;
		private RepeatButton _rightRepeatButton;

		/// <summary>
		/// Incremented by each HideBusyIndicator call, so a delayed hide can tell whether a newer
		/// hide call has started in the meantime.
		/// </summary>
		private int _hideBusyIndicatorRequestId = 1;
		private readonly int _hideBusyIndicatorDelayMs = 250;

		private SequenceExplorerSettings _settings;
		private ISequenceRetriever _sequenceRetriever;
		/// <summary>
		/// Time the calendar popup last closed, used to ignore a calendar button click that arrives
		/// within 200 ms of closing.
		/// </summary>
		private DateTime _calendarLastCloseTime = DateTime.MinValue;

		#region Constructors and initialization

		/// <summary>
		/// Default constructor used during initialization of the view and viewclass
		/// </summary>
		public ThumbViewer()
		{
			lock (_initCloseLock)
			{
				// Settings supply the scroller FPS, the buffered slices and the thumb height range
				// used later by Initialize and LoadSliderThumbSizeState.
				_settings = new SequenceExplorerSettings(VideoOS.UI.Common.Data.Settings.Instance);

				//Register control for themechanger
				Application.ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
				// The theme event is unsubscribed again in Shutdown. A real theme change reloads
				// the JPEG images from the new theme's resources.
				Application.ControllerManager.ThemeController.AddWpfControl(this, false);

				InitializeComponent();
			}
		}

		private void SearchTabs_SelectedTabChanged(object sender, TabChangedEventArgs e)
		{
			// A null or non-ISearchMode tab is still passed on, so SelectNewTab at least resets
			// the scroller.
			ISearchMode selectedTab = null;
			if (e.SelectedTab != null)
			{
				selectedTab = e.SelectedTab as ISearchMode;
			}

			SelectNewTab(selectedTab);
		}

		private void SliderMoveThumbs_Loaded(object sender, RoutedEventArgs e)
		{
			// The repeat buttons live inside the slider's control template, so they can only be
			// found once the template is applied on Loaded. If either one is missing, neither is
			// wired.
			_leftRepeatButton = _sliderMoveThumbs.Template.FindName("PART_LeftRepeatButton", _sliderMoveThumbs) as RepeatButton;
			_rightRepeatButton = _sliderMoveThumbs.Template.FindName("PART_RightRepeatButton", _sliderMoveThumbs) as RepeatButton;
			if (_leftRepeatButton != null && _rightRepeatButton != null)
			{
				_leftRepeatButton.Click += RepeatButtonSlider_Click;
				_rightRepeatButton.Click += RepeatButtonSlider_Click;
			}
		}

		private void RepeatButtonSlider_Click(object sender, RoutedEventArgs e)
		{
			// Each repeat click scrolls one slice left or right, animated over 200 ms.
			TimeSpan duration = new TimeSpan(0, 0, 0, 0, 200);
			if (sender == _leftRepeatButton)
			{
				_smoothScroller.ScrollSlices(-1, duration);
			}
			else if (sender == _rightRepeatButton)
			{
				_smoothScroller.ScrollSlices(1, duration);
			}
		}

		private void SliderMoveThumbs_DragDelta(object sender, DragDeltaEventArgs e)
		{
			if (_smoothScroller != null && _sliderMoveThumbs != null)
			{
				// Maps the slider position to a signed speed. With Minimum 0 and Maximum 100, the
				// thresholds are 90, 80, 70 and 60, then a dead zone from 45 to 55, then 40, 30,
				// 20 and 10. A value of 57 gives 0.10, 50 stops, 25 gives -0.50 and 5 gives -1.
				var value = _sliderMoveThumbs.Value;
				var max = _sliderMoveThumbs.Maximum;
				var min = _sliderMoveThumbs.Minimum;

				if (value <= max && value >= _moveSlide90)
				{
					_smoothScroller.StartScroll(1);
				}
				else if (value < _moveSlide90 && value >= _moveSlide80)
				{
					_smoothScroller.StartScroll(0.75);
				}
				else if (value < _moveSlide80 && value >= _moveSlide70)
				{
					_smoothScroller.StartScroll(0.50);
				}
				else if (value < _moveSlide70 && value >= _moveSlide60)
				{
					_smoothScroller.StartScroll(0.25);
				}
				else if (value < _moveSlide60 && value >= _deadZoneTop)
				{
					_smoothScroller.StartScroll(0.10);
				}

				else if (value < _deadZoneTop && value >= _deadZoneBottom)
				{
					_smoothScroller.StopScroll();
				}

				else if (value < _deadZoneBottom && value >= _moveSlide40)
				{
					_smoothScroller.StartScroll(-0.10);
				}
				else if (value < _moveSlide40 && value >= _moveSlide30)
				{
					_smoothScroller.StartScroll(-0.25);
				}
				else if (value < _moveSlide30 && value >= _moveSlide20)
				{
					_smoothScroller.StartScroll(-0.50);
				}
				else if (value < _moveSlide20 && value >= _moveSlide10)
				{
					_smoothScroller.StartScroll(-0.75);
				}
				else if (value < _moveSlide10 && value >= min)
				{
					_smoothScroller.StartScroll(-1);
				}
			}
		}

		private void SliderMoveThumbs_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			// Releasing the thumb stops scrolling even if the value still sits in a speed band.
			if (_smoothScroller != null)
			{
				_smoothScroller.StopScroll();
			}
		}

		internal Visibility ThumbSliderVisibility
		{
			set { _sliderMoveThumbs.Visibility = value; }
		}

		internal Visibility ResizeSliderVisibility
		{
			set { _sliderThumbSize.Visibility = value; }
		}

		private void SliderThumbSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (_smoothScroller != null && _sliderThumbSize != null)
			{
				// Thumbs are square: the slider value becomes both the width and the height of
				// each item.
				_smoothScroller.ItemSize = new Size(_sliderThumbSize.Value, _sliderThumbSize.Value);
			}
		}

		private void SliderThumbSize_ScrollButtonClickedEvent(object sender, ScrollButtonClickedEventArgs args)
		{
			// The arrows step the size by 1. The item size is pushed only when the value actually
			// changed, so a step at a limit, where the slider clamps the value, does nothing.
			double oldValue = _sliderThumbSize.Value;
			if (args.Direction == ButtonDirection.Down)
			{
				_sliderThumbSize.Value--;
			}
			else if (args.Direction == ButtonDirection.Up)
			{
				_sliderThumbSize.Value++;
			}

			if (_sliderThumbSize.Value != oldValue)
			{
				if (_smoothScroller != null && _sliderThumbSize != null)
				{
					_smoothScroller.ItemSize = new Size(_sliderThumbSize.Value, _sliderThumbSize.Value);
				}
			}
		}

		/// <summary>
		/// Launch help
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
		{
			ApplicationController.ShowHelp(3, (string)null);
		}

		private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
		{
			// Images are reloaded only when the theme really changes, because LoadImage re-encodes
			// the resources on every call.
			if (e.OldTheme != e.NewTheme)
			{
				LoadBackgroundImages();
			}
		}

		/// <summary>
		/// Performs initialization once the view and viewclass has been aligned.
		/// </summary>
		/// <param name="state"></param>
		internal void Initialize(SequencePreviewState state)
		{
			lock (_initCloseLock)
			{
				// Order matters here. The view model comes from DataContext first, and the
				// placeholder image loaded next feeds the items that SmoothScroller_GetItemsEvent
				// creates. The slider thresholds are computed from the move slider's range. If
				// DataContext is not a SequenceExplorerViewModel, state is applied without the
				// view model and the calendar is not set up.
				_viewModel = DataContext as SequenceExplorerViewModel;

				LoadBackgroundImages();

				_previewControl.Initialize();

				ApplyStatesToUI(state);

				CalculateSlidingValues();

				if (_viewModel != null)
					InitCalendarControl(_viewModel.NavigateTime);

				// Should only be initilized the first time
				if (_smoothScroller.ItemRendererType == null)
				{
					_smoothScroller.ScrollFPS = _settings.ViewSmoothScrollerScrollFPS;
					_smoothScroller.BufferedSlices = _settings.ViewSmoothScrollerBufferedSlices;
				}
			}
		}


		/// <summary>
		/// Close only delegates to Shutdown, which leaves the viewer without its preview control,
		/// retriever and view model.
		/// </summary>
		internal void Close()
		{
			Shutdown();
		}

		#endregion Constructors and initialization

		#region State

		internal SequencePreviewState BuildState()
		{
            // Collects the thumb size, the preview autoplay and timeline span, the view-model
            // state and the splitter sizes. ApplyStatesToUI reads the same fields back.
            SequencePreviewState state = new SequencePreviewState();

			ApplyStatesFromUI(state);
			return state;
		}

		#endregion State

		#region Print

		/// <summary>
		/// Print current picture
		/// </summary>
		internal void Print()
		{
			if (_previewControl != null)
			{
				_previewControl.Print();
			}
		}

		#endregion Print

		#region Mode

		/// <summary>
		/// Refreshes the available sequence modes and updates the toggle buttons depending on the available modes.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "FxCop is wrong this has callers.")]
		internal void SelectNewTab(object newSelectedSearchMode)
		{
			Dispatcher.InvokeOrCall(new Action(() =>
			{
				// Make sure the announcement tab is closed if the event have a target for SequencePreview
				_listModeSplitButton.ClosePopup();

				ISearchMode mode = newSelectedSearchMode as ISearchMode;
				if (mode != null)
				{
					// The previous retriever is reset, unsubscribed and closed before the new one
					// is attached, so results from the old search cannot reach the item cache.
					Suspend();

					// Because some times the tile window is marked as invisible before deactivated
					if (_previewControl != null)
					{
						var sequenceSearchViewModel = mode as SequenceSearchViewModel;
						if (sequenceSearchViewModel != null)
						{
							// Only the bookmarks sub-search of a sequence search supplies extra
							// preview content; every other mode clears it. Smart search turns 360
							// lens support off in the preview.
							var bookmarksViewModel = sequenceSearchViewModel.SelectedSequenceSearchType as BookmarksViewModel;
							if (bookmarksViewModel != null)
								_previewControl.ExtraContent = bookmarksViewModel.PreviewContent;
							else
								_previewControl.ExtraContent = null;
						}
						else
							_previewControl.ExtraContent = null;
						if (mode is SmartSearchViewModel)
						{
							_previewControl.Set360LensSupportMode(PreviewControl.Support360Lens.No);
						}
						else
						{
							_previewControl.Set360LensSupportMode(PreviewControl.Support360Lens.Yes);
						}
					}

					// The new retriever is subscribed here but not started. Because the flag is
					// cleared below, SmoothScroller_GetItemsEvent initializes it through the view
					// model on the next item request.
					_sequenceRetriever = mode.SequenceRetriever;
					if (_sequenceRetriever != null)
					{
						_sequenceRetriever.ResultsReadyEvent += SequenceRetriever_ThumbsReadyEvent;
						_sequenceRetriever.CameraStateEvent += SequenceRetriever_EndPointStateEvent;
						_sequenceRetriever.CursorStateEvent += SequenceRetriever_CursorStateEvent;
					}
				}

				_sequenceRetrieverHasBeenInitialized = false;

				ResetSmoothScroller();
			}));
		}

		#endregion Mode

		internal async void HideBusyIndicator()
		{
			if (_busyIndicator.Visibility == Visibility.Collapsed)
				return;

			// For example, hide calls at 0 ms and 100 ms take ids 2 and 3. The first wakes at 250
			// ms, sees 3 and returns, and the second collapses the indicator at 350 ms.
			var originalRequestId = ++_hideBusyIndicatorRequestId;
			await System.Threading.Tasks.Task.Delay(_hideBusyIndicatorDelayMs); // Tiny delay to reduce flicker.
			if (!originalRequestId.Equals(_hideBusyIndicatorRequestId))
				return; // User requested to show the indicator.
			System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Action(() => { _busyIndicator.Visibility = Visibility.Collapsed; }));
		}

		internal void ShowBusyIndicator()
		{
			_busyIndicator.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Accessing this while _viewModel is null, before Initialize or after Shutdown, throws a
		/// NullReferenceException.
		/// </summary>
		internal ISearchMode SelectedSearchMode { get => _viewModel.SelectedSearchMode; }
		#region Private Methods

		#region State

		/// <summary>
		/// Sets the current state of the UI (Mode, Scope, Device, Horizintal/Vertical-ratio, Thumb size) based on selections made based on previous UI entries.
		/// </summary>
		private void ApplyStatesToUI(SequencePreviewState state)
		{
			if (state != null)
			{
				// Thumb size is loaded first, so the slider's range comes from settings before the
				// saved value is checked against it.
				LoadSliderThumbSizeState(state.ThumbSize);

				_previewControl.AutoPlay = state.AutoPlay;
				_previewControl.TimelineSpan = state.PreviewTimelineSpan;

				if (_viewModel != null)
					_viewModel.ApplyState(state);

				// Splitter sizes are restored only when all four saved strings are non-blank. The
				// type checks below then set all four lengths together or none of them, so
				// otherwise the XAML layout stays.
				if (!String.IsNullOrWhiteSpace(state.VerticalSplitterLeft) && !String.IsNullOrWhiteSpace(state.VerticalSplitterRight) &&
					!String.IsNullOrWhiteSpace(state.HorizontalSplitterTop) && !String.IsNullOrWhiteSpace(state.HorizontalSplitterBottom))
				{
					var converter = new GridLengthConverter();
					var left = converter.ConvertFromString(state.VerticalSplitterLeft);
					var right = converter.ConvertFromString(state.VerticalSplitterRight);
					var top = converter.ConvertFromString(state.HorizontalSplitterTop);
					var bottom = converter.ConvertFromString(state.HorizontalSplitterBottom);

					if ((left is GridLength) && (right is GridLength) && (top is GridLength) && (bottom is GridLength))
					{
						_verticalSplitterColumnLeft.Width = (GridLength)left;
						_verticalSplitterColumnRight.Width = (GridLength)right;
						_horizontalSplitterRowTop.Height = (GridLength)top;
						_horizontalSplitterRowBottom.Height = (GridLength)bottom;
					}
				}
			}
		}

		/// <summary>
		/// Returns the current state based on UI entries (Mode, Scope, Device, Horizintal/Vertical-ratio, Thumb size)
		/// </summary>
		/// <param name="state"></param>
		private void ApplyStatesFromUI(SequencePreviewState state)
		{
			// Splitter lengths are saved as GridLengthConverter strings such as "2*" or "300",
			// which is the same format ApplyStatesToUI parses.
			state.ThumbSize = _sliderThumbSize.Value;
			state.AutoPlay = _previewControl.AutoPlay;
			state.PreviewTimelineSpan = _previewControl.TimelineSpan;
			if (_viewModel != null)
				_viewModel.GetState(ref state);

			var converter = new GridLengthConverter();
			state.VerticalSplitterLeft = converter.ConvertToString(_verticalSplitterColumnLeft.Width);
			state.VerticalSplitterRight = converter.ConvertToString(_verticalSplitterColumnRight.Width);
			state.HorizontalSplitterTop = converter.ConvertToString(_horizontalSplitterRowTop.Height);
			state.HorizontalSplitterBottom = converter.ConvertToString(_horizontalSplitterRowBottom.Height);
		}

		#endregion State


		internal void Refresh()
		{
			// Clears the preview and rebuilds the scroller, so the next item request reinitializes
			// the retriever.
			_previewControl.Reset();
			ResetSmoothScroller();
		}

		private byte[] LoadImage(string imageName)
		{
			// Turns a BitmapImage resource into JPEG bytes so it can serve as thumb image data
			// like retrieved thumbs. If the resource is missing, img is null and
			// BitmapFrame.Create throws.
			BitmapImage img = TryFindResource(imageName) as BitmapImage;
			byte[] imageData;
			var encoder = new JpegBitmapEncoder();
			BitmapFrame frame = BitmapFrame.Create(img);
			frame.Freeze();
			encoder.Frames.Add(frame);
			using (MemoryStream memoryStream = new MemoryStream())
			{
				encoder.Save(memoryStream);
				imageData = memoryStream.GetBuffer();
				encoder.Frames[0] = null;
			}
			return imageData;
		}

		/// <summary>
		/// Resets all variables for the smoothscoller and reinitializes the smoothscroller
		/// </summary>
		private void ResetSmoothScroller()
		{
			// Clearing the cache and both flags makes the next item request start from
			// placeholders, reinitialize the retriever and auto-select index 0 again.
			_recordingItemDataDataDictionary.Clear();
			_sequenceRetrieverHasBeenInitialized = false;
			_initialSelectDone = false;

			// Reset slider
			_sliderMoveThumbs.Value = (_sliderMoveThumbs.Maximum + _sliderMoveThumbs.Minimum) / 2f;
			// Cameras are set back to Ok so that statuses from the previous search do not carry
			// over into the new one.
			ResetSelectedCamerasToOk();

			// Default text
			if (_viewModel != null && _viewModel.SelectedSearchMode != null && _viewModel.SelectedSearchMode.SelectedCameras != null && _viewModel.SelectedSearchMode.SelectedCameras.Count == 0)
				ShowInfoText(Strings.SequencePreviewNoCamerasSelected);
			else
				HideInfoText();

			// Reinitilize scroller
			_smoothScroller.Initialize(-1000000000, 1000000000);
		}

		private void ResetSelectedCamerasToOk()
		{
			if (_viewModel != null && _viewModel.SelectedSearchMode != null)
				foreach (var camera in _viewModel.SelectedSearchMode.SelectedCameras)
				{
					if (camera != null)
						camera.Status = SequencePreviewCameraState.Ok;
				}
		}

		private void ShowInfoText(string text)
		{
			if (_viewModel != null && _viewModel.SelectedSearchMode != null)
			{
				// The info text lives on the selected search mode, so each tab keeps its own
				// message and visibility.
				_viewModel.SelectedSearchMode.InfoGridVisible = true;
				_viewModel.SelectedSearchMode.InfoGridText = text;
			}
		}

		private void HideInfoText()
		{
			if (_viewModel != null && _viewModel.SelectedSearchMode != null)
				_viewModel.SelectedSearchMode.InfoGridVisible = false;
		}

		private void LoadBackgroundImages()
		{
			_imageLoading = LoadImage("SEImgNoSequenceLoading");
			_yellowWarning = LoadImage("SEImgNoSequenceWarning");
		}

		private void CalculateSlidingValues()
		{
			if (_sliderMoveThumbs != null)
			{
				var max = _sliderMoveThumbs.Maximum;
				var min = _sliderMoveThumbs.Minimum;
				// Splits the slider range into tenths. With 0 to 100, key 10 gives 90, 80, 70, 60
				// and 50, then 40, 30, 20 and 10. The dead zone is 50 scaled by 1.1 and 0.9, which
				// is 45 to 55.
				var key = (max - min) / 10;

				_moveSlide90 = max - key;
				_moveSlide80 = _moveSlide90 - key;
				_moveSlide70 = _moveSlide80 - key;
				_moveSlide60 = _moveSlide70 - key;
				_moveSlide50 = _moveSlide60 - key;
				_deadZoneTop = _moveSlide50 * 1.1;
				_deadZoneBottom = _moveSlide50 * 0.9;
				_moveSlide40 = _moveSlide50 - key;
				_moveSlide30 = _moveSlide40 - key;
				_moveSlide20 = _moveSlide30 - key;
				_moveSlide10 = _moveSlide20 - key;
			}
		}

		private void LoadSliderThumbSizeState(double thumbSize)
		{
			// For example, with settings of 80 to 240, a saved size of 300 is out of range and
			// falls back to the midpoint 160, while 120 is kept. Without settings, the saved value
			// is used as it is.
			if (_sliderThumbSize != null)
			{
				if (_settings != null)
				{
					// Adjustable Value
					_sliderThumbSize.Maximum = _settings.ViewThumbHeightMax;
					_sliderThumbSize.Minimum = _settings.ViewThumbHeightMin;

					// Value state determined by user option
					if (thumbSize >= _settings.ViewThumbHeightMin && thumbSize <= _settings.ViewThumbHeightMax)
						_sliderThumbSize.Value = thumbSize;
					else
						_sliderThumbSize.Value = (_sliderThumbSize.Maximum + _sliderThumbSize.Minimum) / 2f;
				}
				else
					_sliderThumbSize.Value = thumbSize;
			}
		}


		private void SetSelectedRecordingItemData(RecordingItemData recordingItemData)
		{
			// Only one item is marked selected at a time: the previous one is hidden before the
			// new one is shown. A bookmark entry also hands its bookmark to the preview control;
			// any other entry clears it.
			if (_selectedRecordingItemData != recordingItemData)
			{
				if (_selectedRecordingItemData != null)
				{
					_selectedRecordingItemData.SelectedVisibility = Visibility.Collapsed;
					_selectedRecordingItemData = null;
				}
				VideoOS.Shared.ServerAPI.Bookmark bookmark = null;
				if (recordingItemData != null)
				{
					_selectedRecordingItemData = recordingItemData;
					_selectedRecordingItemData.SelectedVisibility = Visibility.Visible;
					if (_selectedRecordingItemData.IEntry is BookmarkEntry)
						bookmark = ((BookmarkEntry)_selectedRecordingItemData.IEntry).Bookmark;
				}
				if (_previewControl != null)
					_previewControl.Bookmark = bookmark;
			}
		}

		private void InitCalendarControl(DateTime timeToStartFrom)
		{
			// With StaysOpen false, the popup closes on any click outside it. That raises Closed,
			// which is routed to CalendarClosed once ButtonCalendar_Click subscribes it.
			_calendarPopup.PlacementTarget = _toogleButtonCalendar;
			_calendarPopup.Placement = PlacementMode.Top;
			_calendarPopup.AllowsTransparency = true;
			_calendarPopup.StaysOpen = false;
			_calendarPopup.PopupAnimation = PopupAnimation.Slide;

			// The start time is shown in the user's selected time zone. The picker gets the date,
			// and then separately the hour, minute and second.
			DateTime time = TimeZoneInfo.ConvertTime(timeToStartFrom, Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone);
			_picker.Initialize(time, time);
			_picker.SelectedTime.Time = new TimeSpan(time.Hour, time.Minute, time.Second);
			_calendarPopup.Child = _picker;
		}


		/// <summary>
		/// Performs the actual suspension of the retriver etc.
		/// </summary>
		private void Suspend()
		{
			lock (_initCloseLock)
			{
				// Unlike Shutdown, this leaves the preview control, the theme subscription and the
				// calendar in place, so the viewer can take a new retriever afterwards.
				if (_previewControl != null)
					_previewControl.Reset();

				if (_sequenceRetriever != null)
				{
					_sequenceRetriever.ResultsReadyEvent -= SequenceRetriever_ThumbsReadyEvent;
					_sequenceRetriever.CameraStateEvent -= SequenceRetriever_EndPointStateEvent;
					_sequenceRetriever.CursorStateEvent -= SequenceRetriever_CursorStateEvent;

					//close retrieval of sequences if Explorer tab is inactive...
					_sequenceRetriever.Close();
					_sequenceRetriever = null;
				}
			}
		}

		/// <summary>
		/// Performs the actual shutdown of the child controls like the retriever for Explorer, ControllerList etc.
		/// </summary>
		private void Shutdown()
		{
			lock (_initCloseLock)
			{
				// This ends with _previewControl, _calendarPopup, _sequenceRetriever and
				// _viewModel set to null, so the viewer is not reusable after Close.
				Application.ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;

				_searchTabs.Close();

				// Force close of popup if still open to avoid memory leaks..
				if (_calendarPopup != null)
				{
					_calendarPopup.Child = null;
					_calendarPopup = null;
				}

				if (_leftRepeatButton != null && _rightRepeatButton != null)
				{
					_leftRepeatButton.Click -= RepeatButtonSlider_Click;
					_rightRepeatButton.Click -= RepeatButtonSlider_Click;
				}

				if (_previewControl != null)
				{
					_previewControl.Shutdown();
					_previewControl = null;
				}

				if (_sequenceRetriever != null)
				{
					_sequenceRetriever.ResultsReadyEvent -= SequenceRetriever_ThumbsReadyEvent;
					_sequenceRetriever.CameraStateEvent -= SequenceRetriever_EndPointStateEvent;
					_sequenceRetriever.CursorStateEvent -= SequenceRetriever_CursorStateEvent;

					//close retrieval of sequences since the SequencePreview control is closing
					_sequenceRetriever.Close();
					_sequenceRetriever = null;
				}

				_viewModel = null;
			}
		}

		/// <summary>
		/// Method invoked each time asked for sequences has been retrieved.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SequenceRetriever_ThumbsReadyEvent(object sender, ResultsReadyEventArgs e)
		{
			// Any batch of results schedules a delayed hide of the busy indicator.
			HideBusyIndicator();

			// A result updates the cached item at its index only if that index is still buffered
			// and the view model still names the camera. The item is rewritten only when the
			// camera, the time or the error state differs, so an identical repeated result leaves
			// it untouched.
			TimeZoneInfo timeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
			foreach (ResultsReadyEventArgs.Result result in e.Results)
			{
				Guid cameraId = result.Thumb.CameraId;
				string cameraName = _viewModel.GetCameraName(cameraId);
				if (result.Thumb.ErrorFlag != ThumbData.ErrorFlagEnum.NoError)
				{
					RecordingItemData data;
					if (!string.IsNullOrEmpty(cameraName))
					{
						if (_recordingItemDataDataDictionary.TryGetValue(result.Index, out data))
						{
							// Error results show the warning image with the request time. The item
							// is rewritten when the camera or the request time differs, or when it
							// was not yet flagged as an error; ImageDateTime keeps its old value.
							DateTime requestTime = result.Thumb.RequestTime.ToLocalTime();
							if (data.CameraId != cameraId || data.RequestTime != requestTime || data.ErrorId == Guid.Empty)
							{
								DateTime currentDate = TimeZoneInfo.ConvertTime(requestTime, timeZone);
								string currentDateString = currentDate.ToShortDateString();
								string currentTime = currentDate.ToLongTimeString();

								data.CameraId = cameraId;
								data.CameraName = cameraName;
								data.ImageData = _yellowWarning;
								data.ImageDate = currentDateString;
								data.ImageTime = currentTime;
								data.RequestTime = result.Thumb.RequestTime;
								data.Index = result.Index;
								data.ErrorId = _errorCamera;
								data.IEntry = result.Entry;
								data.IInterval = result.Interval;

								if (result.Entry is BookmarkEntry)
								{
									data.BookmarkHeadline = ((BookmarkEntry)result.Entry).Bookmark.Header;
									data.BookmarkReference = ((BookmarkEntry)result.Entry).Bookmark.Reference;
								}
							}
							// The first result for index 0 after a reset is handled as a click,
							// which selects it and loads the preview.
							if (!_initialSelectDone && result.Index == 0)
							{
								_initialSelectDone = true;
								ItemEventArgs args = new ItemEventArgs(data);
								SmoothScroller_ItemMouseClickEvent(_smoothScroller, args);
							}
						}
					}
				}
				else
				{
					RecordingItemData data;
					if (!string.IsNullOrEmpty(cameraName))
					{
						if (_recordingItemDataDataDictionary.TryGetValue(result.Index, out data))
						{
							// Image results carry the thumb's own image time. ErrorId is cleared
							// to Guid.Empty so that a later error for the same index is seen as a
							// change.
							DateTime imageTime = result.Thumb.ImageTime.ToLocalTime();
							if (data.CameraId != cameraId || data.ImageDateTime != imageTime || data.ErrorId != Guid.Empty)
							{
								DateTime currentDate = TimeZoneInfo.ConvertTime(imageTime, timeZone);
								string currentDateString = currentDate.ToShortDateString();
								string currentTime = currentDate.ToLongTimeString();

								data.CameraId = cameraId;
								data.CameraName = cameraName;
								data.ImageData = result.Thumb.ImageData;
								data.ImageDate = currentDateString;
								data.ImageTime = currentTime;
								data.ImageDateTime = imageTime;
								data.RequestTime = result.Thumb.RequestTime;
								data.Index = result.Index;
								data.ErrorId = Guid.Empty;
								data.IEntry = result.Entry;
								data.IInterval = result.Interval;

								if (result.Entry is BookmarkEntry)
								{
									data.BookmarkHeadline = ((BookmarkEntry)result.Entry).Bookmark.Header;
									data.BookmarkReference = ((BookmarkEntry)result.Entry).Bookmark.Reference;
								}
							}
							if (!_initialSelectDone && result.Index == 0)
							{
								_initialSelectDone = true;
								ItemEventArgs args = new ItemEventArgs(data);
								SmoothScroller_ItemMouseClickEvent(_smoothScroller, args);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets up available data making it possible to navigate.
		/// </summary>
		private void SequenceRetriever_CursorStateEvent(object sender, CursorStateEventArgs e)
		{
			// The retriever reports the first and last indexes that hold data. Items outside that
			// range are shown as before or after markers and cannot be selected.
			if (e.State == CursorStateEventArgs.StateEnum.MinimumIndexFound)
			{
				_smoothScroller.MinIndex = e.Index;
			}
			else if (e.State == CursorStateEventArgs.StateEnum.MaximumIndexFound)
			{
				_smoothScroller.MaxIndex = e.Index;
			}
		}

		/// <summary>
		/// State of a camera is changed e.g, no available data for entire selected search/timedomain.
		/// </summary>
		private void SequenceRetriever_EndPointStateEvent(object sender, EndPointStateEventArgs e)
		{
			if (_viewModel != null && _viewModel.SelectedSearchMode != null)
			{
				// In bookmark search, the event id is compared with each selected camera's server
				// id, so every camera on that server is affected. In other modes it is compared
				// with camera ids, and only the first match is taken.
				ObservableCollection<SelectedCamera> availableCamerasInSelectedMode = _viewModel.SelectedSearchMode.SelectedCameras;
				List<SelectedCamera> selectedCameras = new List<SelectedCamera>();
				SequenceSearchViewModel seqSearchViewModel = _viewModel.SelectedSearchMode as SequenceSearchViewModel;

				//The specific selected camera from sequence search - bookmark
				if (seqSearchViewModel != null && seqSearchViewModel.SelectedSequenceSearchType is BookmarksViewModel)
				{
					foreach (var selCam in availableCamerasInSelectedMode)
					{
						//Get selected cameras and compare to the specifik camera that is not accessible
						Camera camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(selCam.Id);
						if (camera != null)
						{
							if (camera.ServerId == e.EndPointId)
								selectedCameras.Add(selCam);
						}
					}
				}
				else
				{
					//The selected camera
					foreach (var cam in availableCamerasInSelectedMode)
					{
						if (cam.Id == e.EndPointId)
						{
							selectedCameras.Add(cam);
							break;
						}
					}
				}


				bool statusChanged = false;
				foreach (var selectedCamera in selectedCameras)
				{
					// Maps retriever states to camera statuses: NoSequences stays NoSequences,
					// LoadErrorInitial becomes Broken and LoadErrorAfterInit becomes
					// PartlyFunctional. statusChanged is set only on a real change, so repeated
					// events skip the check below.
					if (e.State == EndPointStateEventArgs.StateEnum.NoSequences)
					{
						if (selectedCamera.Status != SequencePreviewCameraState.NoSequences)
						{
							selectedCamera.Status = SequencePreviewCameraState.NoSequences;
							statusChanged = true;
						}
					}
					else if (e.State == EndPointStateEventArgs.StateEnum.LoadErrorInitial)
					{
						if (selectedCamera.Status != SequencePreviewCameraState.Broken)
						{
							selectedCamera.Status = SequencePreviewCameraState.Broken;
							statusChanged = true;
						}
					}
					else if (e.State == EndPointStateEventArgs.StateEnum.LoadErrorAfterInit)
					{
						if (selectedCamera.Status != SequencePreviewCameraState.PartlyFunctional)
						{
							selectedCamera.Status = SequencePreviewCameraState.PartlyFunctional;
							statusChanged = true;
						}
					}
				}


				if (statusChanged)
				{
					// The flag becomes true as soon as one camera in the mode is neither Broken
					// nor NoSequences. The info text is shown only when no such camera exists,
					// which includes a mode with no cameras.
					bool allCamerasBrokenOrNoSequences = false;

					foreach (var camera in availableCamerasInSelectedMode)
					{
						if (camera.Status != SequencePreviewCameraState.Broken && camera.Status != SequencePreviewCameraState.NoSequences)
						{
							allCamerasBrokenOrNoSequences = true;
							break;
						}
					}

					if (!allCamerasBrokenOrNoSequences)
					{
						HideBusyIndicator();
						// Smart search explains either that its selected area found nothing or how
						// to select an area, depending on SearchAreaSelected.
						if (_viewModel != null && _viewModel.SelectedSearchMode != null && _viewModel.SelectedSearchMode is SmartSearchViewModel)
						{
							bool selected = ((SmartSearchViewModel)_viewModel.SelectedSearchMode).SearchAreaSelected();
							if (selected)
							{
								ShowInfoText(Strings.SequencePreviewSmartSearchNoSequencesAvailable);
	        				}
	        				else
	        				{
								ShowInfoText(Strings.SmartSearchHowToText);
	        				}
						}
						else
						{
							ShowInfoText(Strings.SequencePreviewNoSequencesAvailable);
						}
					}
				}
			}
		}

		private object[] SmoothScroller_GetItemsEvent(object sender, VideoOS.UI.Common.WPF.SmoothScroller.GetItemsEventArgs e)
		{
			// Builds the items for BeginIndex through EndIndex inclusive, reusing cached items and
			// creating loading placeholders for new indexes. For example, with MinIndex 0, a
			// request for -2 to 3 gives items -2 and -1 the before marker. The new dictionary
			// replaces the cache, so items that scroll out are dropped.
			Dictionary<int, RecordingItemData> newData = new Dictionary<int, RecordingItemData>();

			for (int i = e.BeginIndex; i <= e.EndIndex; i++)
			{
				RecordingItemData data;

				if (_recordingItemDataDataDictionary.ContainsKey(i))
				{
					data = _recordingItemDataDataDictionary[i];
				}
				else
				{
					data = new RecordingItemData(_imageLoading, _loadingCamera);
				}

				data.BeforeVisibility = Visibility.Collapsed;
				data.AfterVisibility = Visibility.Collapsed;

				if (i < _smoothScroller.MinIndex)
				{
					data.BeforeVisibility = Visibility.Visible;
				}
				else if (i > _smoothScroller.MaxIndex)
				{
					data.AfterVisibility = Visibility.Visible;
				}

				newData.Add(i, data);
			}

			_recordingItemDataDataDictionary = newData;

			// The first request that has a retriever asks the view model to initialize it for this
			// range, and later requests only update the visible range. If initialization returns
			// false, the next request tries again.
			if (_sequenceRetriever != null)
			{
				if (_viewModel != null && _viewModel.SelectedSearchMode != null && _viewModel.SelectedSearchMode.SelectedCameras != null && _viewModel.SelectedSearchMode.SelectedCameras.Count > 0)
					ShowBusyIndicator();

				if (_sequenceRetrieverHasBeenInitialized)
					_sequenceRetriever.SetVisibleIndexes(e.BeginIndex, e.EndIndex);
				else if (_viewModel != null)
					_sequenceRetrieverHasBeenInitialized = _viewModel.InitializeSequenceRetriever(e.BeginIndex, e.EndIndex);
			}

			if (_viewModel != null)
			{
				// Each sidebar offers to expand the scope when the requested range passes that end
				// of the data, and otherwise offers to go to the end of the scope.
				if (e.EndIndex > _smoothScroller.MaxIndex)
					_viewModel.EndBarState = SidebarState.ExpandScope;
				else
					_viewModel.EndBarState = SidebarState.GotoEndOfScope;

				if (e.BeginIndex < _smoothScroller.MinIndex)
					_viewModel.BeginBarState = SidebarState.ExpandScope;
				else
					_viewModel.BeginBarState = SidebarState.GotoEndOfScope;
			}

			return _recordingItemDataDataDictionary.Values.ToArray();
		}

		private void SmoothScroller_ItemMouseClickEvent(object sender, ItemEventArgs e)
		{
			if (_smoothScroller != null)
			{
				RecordingItemData data = e.Item as RecordingItemData;
				if (data != null)
				{
					// Items outside MinIndex to MaxIndex are before or after markers. Clicking one
					// clears the selection and the camera name and leaves the preview unchanged.
					if (data.Index < _smoothScroller.MinIndex || data.Index > _smoothScroller.MaxIndex)
					{
						SetSelectedRecordingItemData(null);
						_textblockCameraName.Text = "";
						return;
					}
					else
						_textblockCameraName.Text = data.CameraName;

					if (data != _selectedRecordingItemData)
						SetSelectedRecordingItemData(data);

					DateTime time;
					SmartSearchEntry smartEntry = data.IEntry as SmartSearchEntry;
					// Picks the preview time: a bookmark's trigger time, a smart search trigger
					// time plus 16 ms, or the image time, falling back to the request time when no
					// image time was set. The last argument tells the preview whether a real image
					// time exists.
					if (data.IEntry is BookmarkEntry)
						time = ((BookmarkEntry)data.IEntry).TimeTrigged;
					else if (smartEntry != null)
						time = smartEntry.TimeTrigged.AddMilliseconds(16); // Hack, should be on boundary but a boundary does not seem to be allowed
					else
						time = data.ImageDateTime == DateTime.MinValue ? data.RequestTime : data.ImageDateTime; // If no ImageDateTime than use RequestTime

					_previewControl.SetPreview(data, time, (data.ImageDateTime != DateTime.MinValue));

					if (_viewModel != null)
					{
						_viewModel.UpdateNavigateTime(time);
					}
				}
			}
		}

		private void SmoothScroller_FirstVisibleItemChangedEvent(object sender, ItemEventArgs e)
		{
			RecordingItemData data = e.Item as RecordingItemData;
			// Clears the selection when the selected item has scrolled past the left edge, meaning
			// its index is below the new first visible index. It also clears it when no first item
			// is reported.
			if (_selectedRecordingItemData != null)
			{
				if (data == null || _selectedRecordingItemData.Index < data.Index)
				{
					SetSelectedRecordingItemData(null);
				}
			}
		}

		private void SmoothScroller_LastVisibleItemChangedEvent(object sender, ItemEventArgs e)
		{
			RecordingItemData data = e.Item as RecordingItemData;
			if (_selectedRecordingItemData != null)
			{
				// Does the same for the right edge, except that a reported index of int.MinValue
				// keeps the selection.
				if (data == null || (_selectedRecordingItemData.Index > data.Index && data.Index != int.MinValue))
				{
					SetSelectedRecordingItemData(null);
				}
			}
		}

		/// <summary>
		/// Catching the mouse wheel event and change the slider size
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SmoothScroller_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			const double step = 10.0;
			// The wheel steps the thumb size by 10 only when the whole step fits. For example,
			// with Maximum 240, a value of 235 does not grow, while 230 becomes 240.
			if (e.Delta > 0)
			{
				//Check and no over the max range
				if (_sliderThumbSize.Maximum >= _sliderThumbSize.Value + step)
					_sliderThumbSize.Value += step;
			}
			else
			{
				//Check and no under the min range
				if (_sliderThumbSize.Minimum <= _sliderThumbSize.Value - step)
					_sliderThumbSize.Value -= step;
			}
		}

		/// <summary>
		/// Refresh data after OnLoad to ensure data is in the correct place
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SmoothScroller_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Resetting again on Loaded makes the scroller start with fresh items once it is in
			// the visual tree.
			ResetSmoothScroller();
		}

		#region Calendar

		/// <summary>
		/// Creates a new DateTimePicker to use (resets the control)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonCalendar_Click(object sender, RoutedEventArgs e)
		{
			// With StaysOpen false, a click on this button while the popup is open first closes
			// it. Ignoring clicks within 200 ms of the close stops that same click from reopening
			// the popup.
			if ((DateTime.Now - _calendarLastCloseTime).TotalMilliseconds < 200)
				return;
			Button button = sender as Button;
			if (button != null && !_calendarPopup.IsOpen && _picker != null)
			{
				if (_picker.SelectedTime != null)
				{
					// The picker is re-seeded from the view model's navigation time in the
					// selected time zone each time it opens, which discards any earlier
					// unconfirmed choice.
					_picker.SelectedTime.Style = TryFindResource("ScTimePickerStyle") as Style;
					DateTime time = _viewModel.NavigateTime;
					DateTime timeToInit = TimeZoneInfo.ConvertTime(time, Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone);
					_picker.Initialize(timeToInit, timeToInit);
					_picker.SelectedTime.Time = new TimeSpan(timeToInit.Hour, timeToInit.Minute,
															 timeToInit.Second);
				}

				if (_picker.Calendar != null)
				{
					_picker.Calendar.Style = TryFindResource("ScCalendarStyle") as Style;
					_picker.Calendar.DisplayMode = CalendarMode.Month;
				}


				if (_picker.CancelButton != null && _picker.GotoButton != null)
				{
					// Handlers are added on each open and removed in CalendarClosed, so each open
					// holds one subscription per button and one on the popup.
					_picker.CancelButton.Click += CancelButton_Click;
					_picker.GotoButton.Click += GotoButton_Click;
				}

				_picker.DateTimePickerBackground = TryFindResource("WindowBackgroundBrush") as Brush;
				_picker.DateTimePickerBorderBrush = TryFindResource("NormalBorderBrush") as Brush;

				_calendarPopup.Closed += CalendarPopup_Closed;
				_calendarPopup.IsOpen = true;
			}
		}

		/// <summary>
		/// Convert the chosen data to datetime and jumps to the closest image recorded based om the picked timestamp
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GotoButton_Click(object sender, RoutedEventArgs e)
		{
			if (_picker.Calendar.SelectedDate.HasValue)
			{
				DateTime time;
				// The picked date is parsed back from a short date string, converted at midnight
				// from the selected time zone to UTC, and then the picked time of day is added.
				// For example, in a zone two hours ahead, midnight becomes 22:00 UTC on the
				// previous day, and adding 14:30 gives 12:30 UTC.
				bool success = DateTime.TryParse(_picker.Calendar.SelectedDate.Value.ToShortDateString(), out time);
				time = TimeZoneInfo.ConvertTime(time, Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone, TimeZoneInfo.Utc);
				if (success)
				{
					time = time.Add(_picker.SelectedTime.Time);

					if (_viewModel != null)
					{
						// A time outside the current scope makes the view model widen the scope
						// first, so the navigation target is reachable. Refresh then rebuilds the
						// strip.
						bool withinScope = _viewModel.TimeWithinScope(time);

						//if the selected time is outside the current scope, the scope should be changed to fit around the selected time
						if (!withinScope)
						{
							//the scope needs to be expanded to include the selected time.
							_viewModel.ExpandScopeToInclude(time);
						}

						_viewModel.NavigateTime = time;
					}
					CalendarClosed();
					Refresh();
				}
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			CalendarClosed();
		}

		private void CalendarPopup_Closed(object sender, EventArgs e)
		{
			CalendarClosed();
		}

		private void CalendarClosed()
		{
			// This can run again from the popup's Closed event after a button has already closed
			// it. The close time is then stamped again, and removing handlers that are no longer
			// attached has no effect.
			_calendarLastCloseTime = DateTime.Now;
			if (_calendarPopup != null && _picker != null)
			{
				_calendarPopup.IsOpen = false;

				_picker.CancelButton.Click -= CancelButton_Click;
				_picker.GotoButton.Click -= GotoButton_Click;
				_calendarPopup.Closed -= CalendarPopup_Closed;
			}
		}

		#endregion Calendar

		#endregion Private Methods
	}
}
