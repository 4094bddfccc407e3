/*
 * Holds the state for a type-ahead search box with a popup list of results. Each change to
 * SearchText restarts a 500 ms WinForms timer. When the timer fires, it shows a wait cursor and
 * posts Search to the UI dispatcher, which stores the id the ISearcher returns. SearchCompleted is
 * marshalled back to the UI dispatcher, and only results for the latest id replace SearchResult
 * and open the popup. Up, Down and Enter move and commit a shared index into the results, and
 * committing writes the item's name back as the search text and passes the item to the refresh
 * function object.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using VideoOS.UI.Common.WPF.Resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    public class SearchBoxModel : ViewModelBase, IDisposable
    {
        #region Private properties
        /// <summary>
        /// Compared with the calling thread's dispatcher to decide whether a completion must be
        /// re-posted.
        /// </summary>
        private readonly System.Windows.Threading.Dispatcher _uiDispatcher;
        /// <summary>
        /// Guid.Empty until the first Search call, which keeps the constructor's empty-result
        /// assignment from opening the popup.
        /// </summary>
        private Guid _currentSearchId;
        /// <summary>
        /// Set last in the constructor, and InvalidateSearch returns early until then.
        /// </summary>
        private bool _initialized;
        private System.Windows.Forms.Timer _timer;
        /// <summary>
        /// Debounce delay in milliseconds.
        /// </summary>
        private const int _timeInterval = 500;

        private ICommand _openPopupCommand;
        private ICommand _commandDownPressed, _commandUpPressed, _commandEnterPressed, _gotFocusCommand;

        private SearchItem _selectedItem;
        private ObservableCollection<SearchItem> _searchResults;
        private string _searchText;
        private bool _isPopupOpen;
        /// <summary>
        /// Highlighted row in SearchResult, or -1 when none; the keyboard commands read and move
        /// it.
        /// </summary>
        private int _index = -1;
        private string _watermarkText = Strings.SearchBoxWatermark;
        private string _noItemsFound = Strings.NoItemsFound;

        private ISearcher _searcher;
        private IFunctionObject<SearchItem> _refreshDetailsList;
        #endregion

        #region Public Properties

        /// <summary>
        /// Open or Close the popup
        /// </summary>
        public ICommand OpenPopupCommand { get { return _openPopupCommand; } }

        /// <summary>
        /// Move down the selection.
        /// </summary>
        public ICommand CommandDownPressed { get { return _commandDownPressed; } }

        /// <summary>
        /// Move up the selection
        /// </summary>
        public ICommand CommandUpPressed { get { return _commandUpPressed; } }

        /// <summary>
        /// Select item on enter
        /// </summary>
        public ICommand CommandEnterPressed { get { return _commandEnterPressed; } }

        /// <summary>
        /// Select current item at gotFocus
        /// </summary>
        public ICommand GotFocusCommand { get { return _gotFocusCommand; } }

        /// <summary>
        /// Gets the resources for the search box watermark text. Possibility to customize the default watermark.
        /// </summary>
        public string WatermarkText
        {
            get { return _watermarkText; }
            set {_watermarkText = value;}
        }


        /// <summary>
        /// Final selected Item
        /// </summary>
        public SearchItem SelectedItem
        {
            get { return _selectedItem; }
            // Committing resets the index to -1, so Up is ignored and Down starts again at row 0.
            set
            {
                SelectItem(value);
                _index = -1;
                IsPopupOpen = false;
                RefreshDetailsList();
            }
        }


        /// <summary>
        /// Search results 
        /// </summary>
        public ObservableCollection<SearchItem> SearchResult
        {
            get { return _searchResults; }
            set
            {
                _index = -1;
                // An empty (non-null) list becomes a single placeholder row with an empty Id. The
                // index stays -1 so Enter ignores it, and RefreshDetailsList skips it.
                if(value != null && value.Count == 0)
                    _searchResults = new ObservableCollection<SearchItem> {new SearchItem{Id = string.Empty, Name = NoItemsFoundText, Path = string.Empty}};
                else
                {
                    _searchResults = value;
                    // With real results the first row is highlighted at once, so Enter right after
                    // a search commits row 0.
                    _index = 0;
                    SelectItem(_searchResults[_index]);
                }
                if (_currentSearchId != Guid.Empty)
                {
                    IsPopupOpen = true;
                }
                OnPropertyChanged("SearchResult");
            }
        }

        /// <summary>
        /// Gets the resources for the search no results text. Possibility to customize the 'No results' text.
        /// </summary>
        public string NoItemsFoundText
        {
            get { return _noItemsFound; }
            set {_noItemsFound = value;}
        }

        /// <summary>
        /// Search text
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // An empty value closes the popup even when the text is unchanged. A search is
                // only invalidated when SetProperty reports a real change.
                if(string.IsNullOrEmpty(value))
                {
                    IsPopupOpen = false;
                }
                if (SetProperty(ref _searchText, value, "SearchText"))
                    InvalidateSearch();
            }
        }

        /// <summary>
        /// Open/Close the popup
        /// </summary>
        public bool IsPopupOpen
        {
            get { return _isPopupOpen; }
            set
            {
                // Raises the change event on every set, even when the value is the same.
                _isPopupOpen = value;
                OnPropertyChanged("IsPopupOpen");
            }
        }
        #endregion
        #region Constructor
        public SearchBoxModel(System.Windows.Threading.Dispatcher uiDispatcher, ISearcher searcher, IFunctionObject<SearchItem> refreshDetailsList)
        {
            _uiDispatcher = uiDispatcher;
            _openPopupCommand = new DelegateCommand(o => OpenClosePopup());
            _commandDownPressed = new DelegateCommand(o => SelectDownItem());
            _commandUpPressed = new DelegateCommand(o => SelectUpItem());
            _commandEnterPressed = new DelegateCommand(o => SelectItemFromEnter());
            _gotFocusCommand = new DelegateCommand(o => SelectItemFromEnter());
            _refreshDetailsList = refreshDetailsList;
            // Runs before the searcher and timer are assigned and while _initialized is false,
            // seeding the placeholder row.
            SearchResult = new ObservableCollection<SearchItem>();

            _searcher = searcher;
            _searcher.SearchCompleted += _searcher_SearchCompleted;

            _timer = new System.Windows.Forms.Timer();
            _timer.Enabled = false;
            _timer.Interval = _timeInterval;
            _timer.Tick += _timer_Tick;

            _initialized = true;
        }
        #endregion
        #region Private methods

        private void SelectItemFromEnter()
        {
            // Both Enter and GotFocus use this, and it commits only a highlighted row within
            // range.
            if (_index != -1 && _index < SearchResult.Count)
                SelectedItem = SearchResult[_index];
        }

        private void SelectItem(SearchItem value)
        {
            _selectedItem = value;
            OnPropertyChanged("SelectedItem");
        }

        private void SelectDownItem()
        {
            if (SearchResult.Count == 0) return;
            // Wraps around, so with 3 rows and index 2, Down goes to 0. From -1 it goes to 0.
            _index++;
            if (_index > SearchResult.Count - 1)
                _index = 0;
            SelectItem(SearchResult[_index]);
        }


        private void SelectUpItem()
        {
            // Ignored when nothing is highlighted. From 0 it wraps to the last row, so with 3 rows
            // Up goes to 2.
            if (_index == -1 || SearchResult.Count == 0) return;
            _index--;
            if (_index < 0)
                _index = SearchResult.Count - 1;
            SelectItem(SearchResult[_index]);
        }

        private void OpenClosePopup()
        {
            // Also opens when the only row is the placeholder.
            IsPopupOpen = SearchResult.Count > 0;
        }
        #endregion

        private void _searcher_SearchCompleted(object sender, SearchResult e)
        {
            // The searcher may raise the event on another thread, so the handler re-posts itself
            // and runs again on the UI dispatcher.
            if (_uiDispatcher != System.Windows.Threading.Dispatcher.CurrentDispatcher)
            {
                _uiDispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => _searcher_SearchCompleted(sender, e)));
                return;
            }
            // Results from superseded searches are dropped, and the wait cursor is cleared only by
            // the latest one.
            if (e.SearchId == _currentSearchId)
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
                SearchResult = new ObservableCollection<SearchItem>(e.Items);
            }
        }

        private void InvalidateSearch()
        {
            if (!_initialized)
                return;

            if (string.IsNullOrEmpty(SearchText))
            {
                _timer.Enabled = false;
                return;
            }

            // Stop then Start restarts the interval. Keystrokes 200 ms apart while typing "cam"
            // give a single search 500 ms after the "m". Empty text disables the timer, cancelling
            // a pending search.
            _timer.Enabled = true;
            _timer.Stop();
            _timer.Start();
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // SearchText is read when the posted call runs, not when the tick happened.
            _uiDispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => Search(SearchText)));
            // Disabling makes the timer fire once per burst of typing.
            _timer.Enabled = false;
        }

        public void Search(string searchText)
        {
            // Callable directly to skip the debounce; only this id's completion will be accepted.
            _currentSearchId = _searcher.Search(searchText);
        }

        internal void ClearSearch()
        {
            // Clears the existing collection in place, so the setter's placeholder, index and
            // popup logic do not run.
            this.SearchResult.Clear();
        }

        private void RefreshDetailsList()
        {
            // Skips a null selection and the placeholder row.
            if (_selectedItem == null || string.IsNullOrEmpty(_selectedItem.Id)) 
                return;
            // Writes the field instead of the SearchText property, so showing the chosen name
            // starts no new search.
            _searchText = _selectedItem.Name;
            OnPropertyChanged("SearchText");
            _refreshDetailsList.Do(_selectedItem);
        }

        public void Dispose()
        {
            _searcher.SearchCompleted -= _searcher_SearchCompleted;
            _timer.Dispose();
        }

        /// <summary>
        /// Updates the shown text without starting a search or closing the popup.
        /// </summary>
        public void SetSearchText(string searchText)
        {
            _searchText = searchText;
            OnPropertyChanged("SearchText");
        }
    }
}
