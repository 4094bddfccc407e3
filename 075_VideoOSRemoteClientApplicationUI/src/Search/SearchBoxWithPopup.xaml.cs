/*
 * Hides the search box's keyword selector while the host window moves or changes state, and makes
 * it available again 300 ms after the last such change. It finds the window on Loaded and
 * unsubscribes on Unloaded. It also tells the view model which of its three parts holds keyboard
 * focus. Each update first checks the DataContext view model for null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.UI.Search.VirtualList;
using VideoOS.RemoteClient.Application.UI.Search.ViewModel;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// Interaction logic for SearchBoxWithPopup.xaml
    /// </summary>
    public partial class SearchBoxWithPopup : UserControl
    {
        #region Private fields

        private readonly DispatcherTimer _makeTagSelectorAvailableTimer;

        private SearchViewModelBase _viewModel;
        private Window _window;

        #endregion Private fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchBoxWithPopup"/> class.
        /// </summary>
        public SearchBoxWithPopup()
        {
            _makeTagSelectorAvailableTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(300), DispatcherPriority.Background, (s, e) => { if (_viewModel != null) _viewModel.IsTagSelectorAvailable = true; }, Dispatcher);

            InitializeComponent();
            Loaded += SearchBoxWithPopup_Loaded;
            Unloaded += SearchBoxWithPopup_Unloaded;
            DataContextChanged += SearchBoxWithPopup_DataContextChanged;
            // The keyword selector opens only while the search text, its results or the keywords hold keyboard focus.
            _searchTextBox.IsKeyboardFocusWithinChanged += (s, e) => { if (_viewModel != null) _viewModel.IsSearchTextFocused = (bool)e.NewValue; };
            _searchResults.IsKeyboardFocusWithinChanged += (s, e) => { if (_viewModel != null) _viewModel.IsResultListFocused = (bool)e.NewValue; };
            _keywordsView.IsKeyboardFocusWithinChanged += (s, e) => { if (_viewModel != null) _viewModel.IsTagSelectorFocused = (bool)e.NewValue; };
        }

        private void SearchBoxWithPopup_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // _viewModel is null whenever the DataContext is not a SearchViewModelBase, and every
            // handler then leaves view model state alone.
            _viewModel = DataContext as SearchViewModelBase;
        }

        private void SearchBoxWithPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is looked up on Loaded because the control has no window before it joins
            // the visual tree. GetWindow may return null, and then nothing is subscribed.
            _window = Window.GetWindow(this);
            if (_window != null)
            {
                _window.LocationChanged += window_LocationChanged;
                _window.StateChanged += window_StateChanged;
            }
        }

        private void SearchBoxWithPopup_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_window != null)
            {
                // Unsubscribing and clearing _window keeps the window's events from holding this
                // control, and a later Loaded subscribes once again.
                _window.LocationChanged -= window_LocationChanged;
                _window.StateChanged -= window_StateChanged;
                _window = null;
            }

            // Stopping the timer keeps a pending tick from making the selector available after the
            // control has left the tree.
            _makeTagSelectorAvailableTimer.Stop();
        }

        private void window_StateChanged(object sender, EventArgs e)
        {
            HideTagSelector();
        }

        private void window_LocationChanged(object sender, EventArgs e)
        {
            HideTagSelector();
        }

        /// <summary>
        /// Stop then Start restarts the 300 ms countdown. For example, during a two-second window
        /// drag each LocationChanged restarts it, so the selector becomes available only 300 ms
        /// after the drag ends.
        /// </summary>
        private void HideTagSelector()
        {
            _makeTagSelectorAvailableTimer.Stop();
            if (_viewModel != null)
            {
                _viewModel.IsTagSelectorAvailable = false;
                _makeTagSelectorAvailableTimer.Start();
            }
        }

        #endregion Constructor
    }
}
