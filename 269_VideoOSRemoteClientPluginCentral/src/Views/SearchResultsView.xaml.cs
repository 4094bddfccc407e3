/*
 * Shows search results as tiles in a tile layout and opens a playback details view for one result
 * at a time. A slider index picks one of the column-width ranges the tile layout reports, and the
 * middle of that range sets the tile size; Ctrl+mouse wheel steps the same slider. Activating a
 * tile, or double-clicking the preview player, builds a recorded-video control for that result and
 * places it in DetailsViewContentControl, either directly or after a border grows from the tile to
 * fill the area. Double-click or Escape shrinks it back and closes it. Selection and focus are
 * kept in step with the search view model through its PropertyChanged event, and the slider index
 * and preview pane width can be saved to and restored from a CentralizedSearchState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.PreviewPlayer;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.SmoothScroller;
using VideoOS.UI.Common.WPF.TileLayout;
using VideoOS.UI.Common.WPF.Utils.RecyclingFactory;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    /// <summary>
    /// Interaction logic for SearchResultsView.xaml
    /// </summary>
    public partial class SearchResultsView : UserControl, IItemUserControlFactory, INotifyPropertyChanged, IDisposable
    {
        #region statics

        /// <summary>
        /// Source of the tile views handed out by CreateItemUserControl, which calls Create on it
        /// without a null check, so it must be set before the tile layout asks for items.
        /// </summary>
        public static readonly DependencyProperty SearchResultContainerFactoryProperty = DependencyProperty.Register(
            nameof(SearchResultContainerFactory), typeof(IRecyclingFactory<SearchResultContainerView>), typeof(SearchResultsView), new PropertyMetadata(default(IRecyclingFactory<SearchResultContainerView>)));

        /// <summary>
        /// Passed to every result container in Init; CloseDetailsView also reads
        /// Workroom.WindowManager.ControllerManager, so it must be non-null whenever a details view
        /// closes.
        /// </summary>
        public static readonly DependencyProperty WorkroomProperty = DependencyProperty.Register(
            nameof(Workroom), typeof(IWorkroom), typeof(SearchResultsView), new PropertyMetadata(default(IWorkroom)));

        public static readonly DependencyProperty DetailsViewContentControlProperty = DependencyProperty.Register(
            nameof(DetailsViewContentControl), typeof(ContentControl), typeof(SearchResultsView), new PropertyMetadata(default(ContentControl)));

        /// <summary>
        /// The change callback forwards to the instance method InactivePropertyChanged, which acts
        /// only when the new value is true.
        /// </summary>
        public static readonly DependencyProperty InactiveProperty = DependencyProperty.Register(nameof(Inactive), typeof(bool), typeof(SearchResultsView),
            new PropertyMetadata(default(bool), (d, e) => ((SearchResultsView)d).InactivePropertyChanged(d, e)));

        /// <summary>
        /// Passed to GetColumnDefinitions in both slider methods, so it decides how many size steps
        /// the slider offers and which width ranges they map to.
        /// </summary>
        public static double MinimumColumnWidth { get; } = 110;

        public static double MinimumPanelWidth { get; } = 165;

        /// <summary>
        /// Width-to-height ratio of the picture area; UpdateItemSize divides the chosen width by
        /// it.
        /// </summary>
        private static readonly double ItemSizeRatio = 16.0 / 9.0;

        /// <summary>
        /// Only the Height is used here: a fixed 46 added to the 16:9 picture height in
        /// UpdateItemSize.
        /// </summary>
        public static Size ItemFillUniformExcludeSize { get; } = new Size(0, 46);

        #endregion

        /// <summary>
        /// Vertical offset as a fraction of the extent height, recorded on ordinary scrolls and
        /// used to restore the position when the extent changes; it becomes NaN after a scroll with
        /// extent height 0, since 0/0 is NaN.
        /// </summary>
        private double _scrollViewerPosition;
        /// <summary>
        /// True only while UpdateResultItemSizeSliderValues moves the slider, so those programmatic
        /// changes do not call back into UpdateItemSize and resize the tiles again.
        /// </summary>
        private bool _suppressItemSizeSliderValueChangedNotifications;

        public SearchResultsView()
        {
            InitializeComponent();

            // Makes the tile layout call CreateItemUserControl and ItemUserControlDestroyed on
            // this view for each item.
            _tileLayout.ItemUserControlFactory = this;
            // Set before the control is loaded, so the value-changed handler ignores it because
            // IsLoaded is still false.
            _itemSizeSlider.Value = ItemSize.Width;

            Loaded += (sender, args) =>
            {
                // Slider changes before loading are ignored, so the item size is derived once here
                // from whatever slider value is current when loading completes.
                UpdateItemSize();
            };
        }

        public IRecyclingFactory<SearchResultContainerView> SearchResultContainerFactory
        {
            get => (IRecyclingFactory<SearchResultContainerView>)GetValue(SearchResultContainerFactoryProperty);
            set => SetValue(SearchResultContainerFactoryProperty, value);
        }

        public IWorkroom Workroom
        {
            get => (IWorkroom)GetValue(WorkroomProperty);
            set => SetValue(WorkroomProperty, value);
        }

        /// <summary>
        /// The content control that holds the live view of a search result and is displayed above the search results control.
        /// </summary>
        public ContentControl DetailsViewContentControl
        {
            get => (ContentControl)GetValue(DetailsViewContentControlProperty);
            set => SetValue(DetailsViewContentControlProperty, value);
        }

        /// <summary>
        /// Can be used for the client to notify this control if it is currently not used.
        /// Currently only the playback speed gets reset when Inactive is true and is only applies to details view.
        /// </summary>
        public bool Inactive
        {
            get => (bool)GetValue(InactiveProperty);
            set => SetValue(InactiveProperty, value);
        }

        #region Logic

        /// <summary>
        /// Raised for ItemSize so bindings that size the tiles see the new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Remembered from the details view in HideDetailsView and applied to the next one in
        /// CreateDetailsViewControl; null until a details view has been hidden once.
        /// </summary>
        private double? DetailsViewPlaybackSpeed { get; set; }

        public Size ItemSize
        {
            get => _itemSize;
            set
            {
                // Skips the notification when the size is unchanged.
                if (Equals(_itemSize, value))
                {
                    return;
                }
                _itemSize = value;
                OnPropertyChanged(nameof(ItemSize));
            }
        }

        /// <summary>
        /// Default tile size used until UpdateItemSize computes one from the slider.
        /// </summary>
        private Size _itemSize = new Size(270, 216);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the states in the UI.
        /// Doesn't call ApplyStatesFromUi so it does not enter a neverending loop.
        /// Should only be called once from the BaseField.
        /// </summary>
        public void ApplyStatesToUi([NotNull] CentralizedSearchState state)
        {
            // If the control is already loaded, this slider change runs UpdateItemSize through the
            // value-changed handler.
            if (state.ItemSizeIndex.HasValue)
            {
                _itemSizeSlider.Value = state.ItemSizeIndex.Value;
            }

            if (state.PreviewPaneWidth.HasValue)
            {
                // Applied later through the dispatcher rather than immediately, after the work
                // already queued on the UI thread.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    _previewPaneColumnDefinition.Width = new GridLength(state.PreviewPaneWidth.Value);
                }));
            }
        }

        /// <summary>
        /// Applies the UI states to the state.
        /// </summary>
        public void ApplyStatesFromUi([NotNull] CentralizedSearchState state)
        {
            // Stores the slider index, not a pixel size; the pane width is stored as the bare
            // GridLength value and ApplyStatesToUi restores it as a pixel width.
            state.ItemSizeIndex = _itemSizeSlider.Value;
            state.PreviewPaneWidth = _previewPaneColumnDefinition.Width.Value;
        }

        // Invoked for all _itemSizeSlider value changes except the first after construction:
        private void ResultItemSizeSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Ignores changes made before loading and those made while
            // UpdateResultItemSizeSliderValues re-syncs the slider.
            if (IsLoaded && !_suppressItemSizeSliderValueChangedNotifications)
            {
                UpdateItemSize();
            }
        }

        /// <summary>
        /// Selects the size based on settings in the UI.
        /// </summary>
        internal void UpdateResultItemSizeSliderValues()
        {
            // From here to the reset below, slider changes only move the thumb and do not resize
            // the tiles.
            _suppressItemSizeSliderValueChangedNotifications = true;

            var columnDefinitions = _tileLayout.GetColumnDefinitions(MinimumColumnWidth);

            // Slider positions 0 to Count-1 map one-to-one onto the column definitions.
            _itemSizeSlider.Maximum = columnDefinitions.Count - 1;

            // Set the size on the base of the size of the items in the _tileLayout:
            double itemWidth = _tileLayout.ActualItemSize.Width;
            // The lower bound is exclusive and the upper inclusive; with ranges (100,200] and
            // (200,300], a width of 250 gives index 1 and exactly 200 gives index 0.
            int index = columnDefinitions.FindIndex(r => r.From < itemWidth && r.To >= itemWidth);

            // Optimized for BestFit (there might be a better way to do this):
            if (index == -1 && Math.Abs(columnDefinitions[0].From - itemWidth) < 0.0001)
            {
                index = 0;
            }

            _itemSizeSlider.Value = index;

            _suppressItemSizeSliderValueChangedNotifications = false;
        }

        /// <summary>
        /// Updates the item size in the UI.
        /// </summary>
        internal void UpdateItemSize()
        {
            // Reverse of UpdateResultItemSizeSliderValues: the slider index, truncated to int,
            // picks a column definition, and an index outside the list leaves ItemSize unchanged.
            var columnDefinitions = _tileLayout.GetColumnDefinitions(MinimumColumnWidth);
            int index = (int)_itemSizeSlider.Value;
            if (index < 0 || index >= columnDefinitions.Count)
            {
                return;
            }
            var columnDefinition = columnDefinitions[index];
            // The midpoint of the range is used; for From 200 and To 300 the width is 250 and the
            // height 250 / (16/9) + 46 = 186.625.
            double width = columnDefinition.From + ((columnDefinition.To - columnDefinition.From) / 2.0);
            // A zero or negative midpoint leaves the current size in place.
            if (width > 0)
            {
                double height = width / ItemSizeRatio + ItemFillUniformExcludeSize.Height;
                ItemSize = new Size(width, height);
            }
        }


        #endregion

        #region IItemUserControlFactory

        public UIElement CreateItemUserControl(object item)
        {
            // DataContext must be an ISearchResultsViewModel and the item an
            // ISearchResultDataWrapper, or the casts throw; the container gets the workroom and
            // the current search definitions.
            var fvc = SearchResultContainerFactory.Create();
            fvc.Init(Workroom, (ISearchResultDataWrapper)item, ((ISearchResultsViewModel)DataContext).SearchViewModel.SearchDefinitions);
            return (UIElement)fvc;
        }

        /// <summary>
        /// Elements that are not result containers are dropped without any call.
        /// </summary>
        public void ItemUserControlDestroyed(UIElement userControl)
        {
            (userControl as ISearchResultContainerView)?.Close();
        }

        #endregion

        private FrameworkElement CreateAnimationControl()
        {
            // Placeholder animated between a tile and the details area, drawn like a focused tile;
            // top-left alignment makes Margin its position and lets Width and Height grow from
            // that corner. If the brush resource is not found, TryFindResource returns null and
            // the border has no background.
            var border = new Border
            {
                BorderThickness = new Thickness(2),
                CornerRadius = _tileLayout.ItemCornerRadius,
                BorderBrush = _tileLayout.ItemFocussedBorderBrush,
                Background = (System.Windows.Media.Brush)TryFindResource("ScSearchCardBackgroundBrush"),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top
            };
            return border;
        }

        internal void _tileLayout_OnItemActivated(object sender, ItemEventArgs e)
        {
            // A non-null item that is not a result wrapper makes this cast throw; a null item just
            // returns.
            var searchResultViewWrapper = (ISearchResultDataWrapper)e.Item;
            if (searchResultViewWrapper == null)
            {
                return;
            }

            // The tile's own user control is the rectangle the details view grows from and shrinks
            // back to.
            var c = (FrameworkElement)_tileLayout.GetItemUserControl(searchResultViewWrapper);
            ShowDetailsView(searchResultViewWrapper, c);
        }

        private void ShowDetailsView(ISearchResultDataWrapper searchResultDataWrapper, FrameworkElement visualizationElement)
        {
            if (searchResultDataWrapper == null)
            {
                return;
            }

            if (DetailsViewContentControl == null)
            {
                return;
            }

            // there is already an item shown in the details view:
            if (DetailsViewContentControl.Content != null)
            {
                // Only one details view at a time; during the show animation Content is the
                // placeholder border, so a second activation is ignored then as well.
                return;
            }

            IPlatformVideoControl detailsViewVideoControl = CreateDetailsViewControl(searchResultDataWrapper);
            // Kept so HideDetailsView can shrink back to the same element.
            DetailsViewContentControl.Tag = visualizationElement;
            if (IsDetailsViewAnimationEnabled())
            {
                // With animation on, the video control is placed only when the animation
                // completes.
                ShowDetailsViewAnimation(detailsViewVideoControl, CreateAnimationControl(), visualizationElement, GetDetailsViewAnimationTime());
            }
            else
            {
                DetailsViewContentControl.Content = detailsViewVideoControl;
            }

            // Bugfix for PDCA-2808, show full screen (and exit) on double-click doesn't work when the animation is complete.
            // The MouseDown event of PlatformVideoControlHost was used, but for some reason it would not get the event.
            // This gets a less exact event, but does work as expected.
            detailsViewVideoControl.MouseDown += (o, args) =>
            {
                if (args.Handled)
                {
                    return;
                }

                if (args.ChangedButton == MouseButton.Left && args.ClickCount == 2)
                {
                    HideDetailsView();
                }
            };

            // PreviewKeyDown tunnels, so Escape is seen here before the inner video control can
            // handle it.
            DetailsViewContentControl.PreviewKeyDown += (o, args) =>
            {
                if (args.Key == Key.Escape)
                {
                    HideDetailsView();
                }
            };

            // Arrow keys are swallowed only while something is shown in the content control.
            DetailsViewContentControl.KeyDown += (o, args) =>
            {
                if (DetailsViewContentControl.Content == null)
                {
                    return;
                }

                if (args.Key == Key.Left || args.Key == Key.Right || args.Key == Key.Up || args.Key == Key.Down)
                {
                    args.Handled = true; // args is the source of Key args for the inner IPlatformVideoControl, so blocking the validation slider is done here
                }
            };

            // Focus is deferred so the content control takes keyboard focus after the new content
            // is in place, which lets the Escape handler receive keys.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                DetailsViewContentControl.Focus();
            }));
        }

        /// <summary>
        /// Clears the content and the stored tile without closing the video control, so callers
        /// close it first; an empty Content lets ShowDetailsView open the next result.
        /// </summary>
        private void CloseDetailsView()
        {
            var viewModel = (ISearchResultsViewModel)DataContext;
            IControllerManager controllerManager = Workroom.WindowManager.ControllerManager;
            if (DetailsViewContentControl != null)
            {
                DetailsViewContentControl.Content = null;
                DetailsViewContentControl.Tag = null;
            }
            // Returns keyboard focus to the results so navigation continues there.
            _tileLayout.Focus(); // PDCA-2818
        }

        private void ShowDetailsViewAnimation(IPlatformVideoControl detailsView, FrameworkElement animationControl, FrameworkElement view, int animationTime)
        {
            // Negating the content control's origin, expressed in the tile's coordinates, gives
            // the tile's top-left inside the content control; a tile 40 right and 300 down yields
            // the margin (40, 300, 0, 0).
            var topLeftLocation = DetailsViewContentControl.TranslatePoint(new Point(0, 0), view);
            var moveLeftWidth = -topLeftLocation.X;
            var moveUpHeight = -topLeftLocation.Y;

            animationControl.Width = view?.ActualWidth ?? 0;
            animationControl.Height = view?.ActualHeight ?? 0;
            animationControl.Margin = new Thickness(moveLeftWidth, moveUpHeight, 0, 0);

            // All three animations share one duration and easing, so the box moves and grows from
            // the tile's rectangle to the full area of the content control together.
            var widthAnimation = new DoubleAnimation(animationControl.Width, DetailsViewContentControl.ActualWidth, new Duration(TimeSpan.FromMilliseconds(animationTime)))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
            };

            var heightAnimation = new DoubleAnimation(animationControl.Height, DetailsViewContentControl.ActualHeight, new Duration(TimeSpan.FromMilliseconds(animationTime)))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
            };

            var marginAnimation = new ThicknessAnimation(new Thickness(moveLeftWidth, moveUpHeight, 0, 0), new Thickness(0), new Duration(TimeSpan.FromMilliseconds(animationTime)))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
            };

            // Only the margin animation swaps in the video control; width and height use the same
            // duration, so they end at the same time.
            marginAnimation.Completed += (o, args) =>
            {
                DetailsViewContentControl.Content = detailsView;
            };

            // The placeholder is put in place before the animations start so it is visible while
            // it grows.
            DetailsViewContentControl.Content = animationControl;
            animationControl.BeginAnimation(WidthProperty, widthAnimation);
            animationControl.BeginAnimation(HeightProperty, heightAnimation);
            animationControl.BeginAnimation(MarginProperty, marginAnimation);
        }

        private void HideDetailsView()
        {
            if (DetailsViewContentControl != null)
            {
                // Only a shown video control is closed; while an animation runs, Content is the
                // placeholder border and the request is ignored.
                if (DetailsViewContentControl.Content is IPlatformVideoControl visibleDetailsView)
                {
                    // Saved before closing so the next details view starts at the same speed.
                    DetailsViewPlaybackSpeed = visibleDetailsView.PlaybackSpeed;
                    if (IsDetailsViewAnimationEnabled())
                    {
                        // The tile stored by ShowDetailsView is the target the view shrinks back
                        // to.
                        var view = (FrameworkElement)DetailsViewContentControl.Tag;

                        HideDetailsViewAnimation(view, CreateAnimationControl(), visibleDetailsView, GetDetailsViewAnimationTime());
                    }
                    else
                    {
                        // Without animation the control is closed and the content cleared at once.
                        visibleDetailsView.Close();
                        CloseDetailsView();
                    }
                }
            }
        }

        private void HideDetailsViewAnimation(FrameworkElement view, FrameworkElement animationControl, IPlatformVideoControl visibleDetailsView, int animationTime)
        {
            var topLeftLocation = DetailsViewContentControl.TranslatePoint(new Point(0, 0), view);
            var moveLeftWidth = -topLeftLocation.X;
            var moveUpHeight = -topLeftLocation.Y;

            // The placeholder starts at the full size of the details area, replaces the video
            // control, which is closed right away, and then shrinks back onto the tile.
            animationControl.Margin = new Thickness(0);
            animationControl.Width = DetailsViewContentControl.ActualWidth;
            animationControl.Height = DetailsViewContentControl.ActualHeight;
            DetailsViewContentControl.Content = animationControl;
            visibleDetailsView.Close();

            var widthAnimation = new DoubleAnimation(DetailsViewContentControl.ActualWidth, view?.ActualWidth ?? 0, new Duration(TimeSpan.FromMilliseconds(animationTime)))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
            };

            var heightAnimation = new DoubleAnimation(DetailsViewContentControl.ActualHeight, view?.ActualHeight ?? 0, new Duration(TimeSpan.FromMilliseconds(animationTime)))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
            };

            var marginAnimation = new ThicknessAnimation(new Thickness(0), new Thickness(moveLeftWidth, moveUpHeight, 0, 0), new Duration(TimeSpan.FromMilliseconds(animationTime)))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
            };

            // Content is cleared only at the end, so ShowDetailsView keeps refusing new results
            // until the shrink finishes.
            marginAnimation.Completed += (o2, args2) =>
            {
                CloseDetailsView();
            };

            animationControl.BeginAnimation(WidthProperty, widthAnimation);
            animationControl.BeginAnimation(HeightProperty, heightAnimation);
            animationControl.BeginAnimation(MarginProperty, marginAnimation);
        }

        internal IPlatformVideoControl CreateDetailsViewControl(ISearchResultDataWrapper result)
        {
            // Recorded playback, not live, for the result's single camera, starting at the trigger
            // time.
            IPlatformVideoControl detailsViewVideoControl = PlatformVideoControlFactory();
            detailsViewVideoControl.Live = false;
            detailsViewVideoControl.TimelineMode = TimelineMode.Full;
            detailsViewVideoControl.SelectedCamera = result.Item.FQID;
            detailsViewVideoControl.Cameras = new List<FQID> { result.Item.FQID };
            detailsViewVideoControl.PlaybackTime = result.TriggerTime;
            // Stretch alignment fills the content control once the animation placeholder is
            // replaced.
            detailsViewVideoControl.HorizontalAlignment = HorizontalAlignment.Stretch; // the other alignment it may have will be used for the animation
            detailsViewVideoControl.VerticalAlignment = VerticalAlignment.Stretch; // the other alignment it may have will be used for the animation

            // The longer of the two padded distances is doubled so both padded ends fit with the
            // trigger time centred; 10 s before and 30 s after gives a 60 s span, showing the
            // trigger time ±30 s.
            long beginTimeTicksDistance = (result.TriggerTime - result.BeginTimeWithPadding).Ticks;
            long endTimeTicksDistance = (result.EndTimeWithPadding - result.TriggerTime).Ticks;
            // the spanning time of the timeline is actually the double of the time the timeline spans
            // when the TimelineTime is in the middle of the timeline
            detailsViewVideoControl.TimelineSpan = TimeSpan.FromTicks(Math.Max(beginTimeTicksDistance, endTimeTicksDistance) * 2);

            //PDCA-2916
            detailsViewVideoControl.SetTimelineSelection(result.BeginTimeWithPadding, result.EndTimeWithPadding);

            if (DetailsViewPlaybackSpeed.HasValue)
            {
                detailsViewVideoControl.PlaybackSpeed = DetailsViewPlaybackSpeed.Value;
            }

            // The automation id is set only when the control is a WPF dependency object.
            if (detailsViewVideoControl is DependencyObject t)
            {
                AutomationProperties.SetAutomationId(t, "SearchResultDetailsView");
            }

            return detailsViewVideoControl;
        }

        private static IPlatformVideoControl PlatformVideoControlFactory()
        {
            // The generated control is cast to IPlatformVideoControl, which throws if it does not
            // implement it.
            return (IPlatformVideoControl)ClientControl.Instance.GenerateVideoControl();
        }

        /// <summary>
        /// These configuration values are read each time a details view is shown or hidden.
        /// </summary>
        private static bool IsDetailsViewAnimationEnabled() => ClientApplicationConfiguration.Search_DetailsViewAnimationsEnabled;

        private static int GetDetailsViewAnimationTime() => ClientApplicationConfiguration.Search_DetailsViewAnimationTimeMillis;

        private void SearchResultsView_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Limits the preview pane so the results column can keep its minimum width next to the
            // splitter; 1000 − 400 − 5 leaves at most 595 for the pane, and no limit is set if
            // nothing is left.
            double availableWidth = _searchResultsViewControl.ActualWidth - _searchResultsColumnDefinition.MinWidth - _splitterColumnDefinition.ActualWidth;
            if (availableWidth > 0)
            {
                _previewPaneColumnDefinition.MaxWidth = availableWidth;
            }
        }

        /// <summary>
        /// Keeps the slider position in step when the tile layout changes its item size by itself.
        /// </summary>
        private void _tileLayout_OnActualItemSizeChanged(object sender, EventArgs e)
        {
            // actual size of _tileLayout and it's scrollbar size might not be known at load time, but only after a resize:
            if (_tileLayout.ActualWidth > 0)
            {
                UpdateResultItemSizeSliderValues();
            }
        }

        private void _tileLayout_ScrollChanged(object sender, ScrollChangedEventArgs args)
        {
            // While a search is running, or on plain scrolling with no extent change, only the
            // position fraction is recorded.
            bool isSearchInProgress = ((ISearchResultsViewModel)DataContext).SearchViewModel.IsSearchInProgress;

            bool extentChanged = args.ExtentWidthChange != 0 || args.ExtentHeightChange != 0;

            if (isSearchInProgress || !extentChanged)
            {
                _scrollViewerPosition =
                    args.VerticalOffset / args.ExtentHeight; // _tileLayout.ScrollableHeight not used as it may differ
                return;
            }

            // _scrollViewerPosition is NaN when the extent height was 0
            if (!double.IsNaN(_scrollViewerPosition))
            {
                if (sender is ScrollViewer s)
                {
                    double heightPosition =
                        _scrollViewerPosition * args.ExtentHeight;

                    if (heightPosition < 0)
                    {
                        heightPosition = 0;
                    }

                    s.ScrollToVerticalOffset(heightPosition);
                }
            }
        }

        private void TileLayout_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Without Ctrl the wheel scrolls the results as usual.
            if (!IsControlPressed())
            {
                return;
            }

            // One notch steps the size index by one within 0 and Maximum, and the value-changed
            // handler resizes the tiles.
            if (e.Delta > 0 && _itemSizeSlider.Value < _itemSizeSlider.Maximum)
            {
                _itemSizeSlider.Value += 1;
            }
            else if (e.Delta < 0 && _itemSizeSlider.Value > 0)
            {
                _itemSizeSlider.Value -= 1;
            }

            // Marked handled whenever Ctrl is down, even at the limits, so Ctrl+wheel never
            // scrolls the tile layout.
            e.Handled = true;
        }

        private bool IsControlPressed()
        {
            return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        }

        #region IDisposable

        private bool _disposed;

        /// <summary>
        /// Runs once and only for explicit disposal, since _disposed is set before any work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // Clear all possible live PlatformVideoControl instances
            if (DataContext is ISearchResultsViewModel searchResultsViewModel && searchResultsViewModel.SearchViewModel != null)
            {
                // Unsubscribes so the view model no longer holds or calls back into this view.
                searchResultsViewModel.SearchViewModel.PropertyChanged -= SearchViewModel_PropertyChanged;
            }

            // Closes a shown details video control before the child controls are disposed.
            HideDetailsView();

            _timeLineRuler.Dispose();
            _smartMapPreview.Dispose();
            _previewPlayerControl.Dispose();
            _diagnosticsView.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        private void SearchViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Scrolls the tile layout so the newly focused result is visible.
            if (e.PropertyName == nameof(ISearchViewModel.FocussedSearchResult))
            {
                var viewModel = (ISearchResultsViewModel)DataContext;
                _tileLayout.ScrollIntoView(viewModel.SearchViewModel.FocussedSearchResult);
            }

            if (e.PropertyName == nameof(ISearchViewModel.SelectedSearchResults))
            {
                var viewModel = (ISearchResultsViewModel)DataContext;
                // The tile layout's selection is replaced by a new set copied from the view model,
                // not merged.
                _tileLayout.SelectedItems = new HashSet<object>(viewModel.SearchViewModel.SelectedSearchResults);
            }
        }

        private void SearchResultsView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // unhook old event handler
            if (e.OldValue is ISearchResultsViewModel oldViewModel && oldViewModel.SearchViewModel != null)
            {
                // The subscription moves with the DataContext so only the current view model
                // drives focus and selection.
                oldViewModel.SearchViewModel.PropertyChanged -= SearchViewModel_PropertyChanged;
            }

            // hook new event handler
            if (e.NewValue is ISearchResultsViewModel newViewModel && newViewModel.SearchViewModel != null)
            {
                newViewModel.SearchViewModel.PropertyChanged += SearchViewModel_PropertyChanged;
            }

            // Tab visibility depends on the new view model's smart map factory, so it is
            // recomputed on every DataContext change.
            UpdateDetailsTabControl();
        }

        private void InactivePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IPlatformVideoControl platformVideoControl = DetailsViewContentControl?.Content as IPlatformVideoControl;
            // When this control was last visible the playback speed could be something else than 1:1.
            // When this view is not used by the user anymore reset the playback speed to keep the big playback buffer time as low as possible.
            if (platformVideoControl != null && (bool)e.NewValue)
            {
                platformVideoControl.PlaybackMode = Application.Controllers.BrowseController.PlaybackModeType.Stop;
            }
        }

        private void _tileLayout_OnSelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            // Only changes flagged as user-triggered are sent to the view model.
            if (e.IsUserTriggered)
            {
                var viewModel = (ISearchResultsViewModel)DataContext;
                viewModel.SearchViewModel.OnSearchResultsSelectionChangedByUser(e.ItemsSelected.OfType<ISearchResultDataWrapper>().ToList(), e.ItemsDeselected.OfType<ISearchResultDataWrapper>().ToList());
            }
        }

        internal void PreviewPlayerControl_OnVideoDoubleClicked(object sender, VideoDoubleClickedEventArgs e)
        {
            var viewModel = (ISearchResultsViewModel)DataContext;
            // Details open for the focused result, growing from the preview player's video
            // container rather than from a tile.
            ISearchResultDataWrapper searchResultDataWrapper = viewModel.SearchViewModel.FocussedSearchResult;
            if (searchResultDataWrapper != null)
            {
                ShowDetailsView(searchResultDataWrapper, e.VideoContainer);
            }
        }

        private void UpdateDetailsTabControl()
        {
            ISearchViewModel vm = (this.DataContext as ISearchResultsViewModel)?.SearchViewModel;
            // The smart map tab shows only when the view model has a factory that reports it can
            // create a map.
            bool canShowSmartMap = vm != null && vm.SmartMapControlFactory != null && vm.SmartMapControlFactory.CanCreate;
            bool diagnosticsEnabled = ClientApplicationConfiguration.EnableDiagnostics;
            _smartMapDetailsTabItem.Visibility = canShowSmartMap ? Visibility.Visible : Visibility.Collapsed;
            _subResultsDetailsTabItem.Visibility = diagnosticsEnabled ? Visibility.Visible : Visibility.Collapsed;

            // The tab headers are hidden when neither optional tab is visible.
            _detailsTabControl.HeaderPanelVisibility = canShowSmartMap || diagnosticsEnabled ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
