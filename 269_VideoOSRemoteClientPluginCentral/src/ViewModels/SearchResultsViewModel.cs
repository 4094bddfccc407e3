/*
 * Backs the search results pane: count text, sort order, bounding box visibility and selected
 * details tab, all driven by a shared search view model. The constructor decides whether Relevance
 * sorting is offered from a master server option, creates the action bar and warning child view
 * models through factories, and subscribes to the search view model. Changes there are re-raised
 * as this model's derived properties. Selecting a bounding box option or sort order writes
 * straight back to the search manager or search view model. LoadStateFrom and SaveStateTo convert
 * these selections to and from integers in CentralizedSearchState.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers.SearchManagers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    internal class SearchResultsViewModel : ViewModelBase, ISearchResultsViewModel
    {
        private readonly ILogger _logger;

        [SuppressMessage("Major Code Smell", "S4487:Unread \"private\" fields should be removed", Justification = "Used indirectly through a property")]
        private string _selectedObjectIndication = Strings.BoundingBoxesDropdownShow;

        private bool _isSearchInProgress;
        private bool _objectIndicationsDropdownOpen;
        private SearchOrderResultsByEnum _selectedOrderResultsBy;
        private bool _orderRecordingsByDropdownOpen;
        private int _selectedDetailsPaneIndex;

        /// <inheritdoc />
        public bool IsSearchInProgress
        {
            get => _isSearchInProgress;
            set => SetProperty(ref _isSearchInProgress, value);
        }

        /// <inheritdoc />
        public bool ResultsAvailable => GetResultsCount() > 0;

        /// <inheritdoc />
        public string ResultCountText
        {
            get
            {
                var count = GetResultsCount();

                // Picks a zero, singular or formatted plural text; for example, 5 results format
                // the plural string with 5.
                switch (count)
                {
                    case 0:
                        return Strings.ResultsPaneTitleZeroResults;
                    case 1:
                        return Strings.ResultsPaneTitleOneResult;
                    default:
                        return string.Format(CultureInfo.CurrentCulture, Strings.ResultsPaneTitleMultipleResults, count);
                }
            }
        }

        /// <inheritdoc />
        public ISearchViewModel SearchViewModel { get; }

        /// <inheritdoc />
        public DateTime ScopeFrom => SearchViewModel.SelectedTimeScope.From;

        /// <inheritdoc />
        public DateTime ScopeTo => SearchViewModel.SelectedTimeScope.To;

        /// <inheritdoc />
        public ICompositeSearchWarningViewModel CompositeSearchWarningViewModel { get; }

        /// <inheritdoc />
        public List<string> ObjectIndications { get; } = FillObjectIndications();

        /// <inheritdoc />
        public string SelectedObjectIndication
        {
            get => _selectedObjectIndication;
            set
            {
                // The dropdown is closed after every assignment, even one that repeats the current
                // value.
                SetProperty(ref _selectedObjectIndication, value);
                ObjectIndicationsDropdownOpen = false;

                // Map from Strings.BoundingBoxes... to SearchManager
                SearchViewModel.ControllerManager.ApplicationController.SearchManager.ShowObjectIndications = _selectedObjectIndication.Equals(Strings.BoundingBoxesDropdownShow, StringComparison.CurrentCultureIgnoreCase)
                    ? SearchObjectIndicationsEnum.Show
                    : SearchObjectIndicationsEnum.Hide;
            }
        }

        /// <inheritdoc />
        public bool ObjectIndicationsDropdownOpen
        {
            get => _objectIndicationsDropdownOpen;
            set => SetProperty(ref _objectIndicationsDropdownOpen, value);
        }

        /// <inheritdoc />
        public List<SearchOrderResultsByEnum> OrderResultsBy { get; }

        /// <inheritdoc />
        public SearchOrderResultsByEnum SelectedOrderResultsBy
        {
            get => _selectedOrderResultsBy;
            set
            {
                // ChangeSorting runs on every assignment, including the constructor default and
                // LoadStateFrom, so each of those triggers a re-sort in the search view model.
                SetProperty(ref _selectedOrderResultsBy, value);
                OrderRecordingsByDropdownOpen = false;
                SearchViewModel.ChangeSorting(value);
            }
        }

        /// <inheritdoc />
        public bool OrderRecordingsByDropdownOpen
        {
            get => _orderRecordingsByDropdownOpen;
            set => SetProperty(ref _orderRecordingsByDropdownOpen, value);
        }

        /// <inheritdoc />
        public int SelectedDetailsPaneIndex
        {
            get => _selectedDetailsPaneIndex;
            set
            {
                // Logs only when SetProperty reports that the value actually changed.
                if (SetProperty(ref _selectedDetailsPaneIndex, value))
                {
                    _logger.LogDebug("SearchResultsViewModel.SelectedDetailsPaneIndex has changed to: {SelectedDetailsPaneIndex}", _selectedDetailsPaneIndex);
                }
            }
        }

        /// <inheritdoc />
        public ISearchResultsActionBarViewModel SearchResultsActionBarViewModel { get; }

        public SearchResultsViewModel(
            [NotNull] ISearchViewModel searchViewModel,
            [NotNull] Func<ISearchViewModel, ISearchResultsActionBarViewModel> searchResultsActionBarViewModelFactory,
            [NotNull] Func<ISearchViewModel, ICompositeSearchWarningViewModel> compositeSearchWarningViewModelFactory,
            [NotNull] ILogger logger)
        {
            searchViewModel.NullCheck();
            searchResultsActionBarViewModelFactory.NullCheck();
            compositeSearchWarningViewModelFactory.NullCheck();
            logger.NullCheck();

            SearchViewModel = searchViewModel;
            _logger = logger;
            // Read once here to build the option list; LoadStateFrom queries it again rather than
            // using this value.
            var allowRelevance = AllowRelevance();
            OrderResultsBy = FillOrderResultsBy(allowRelevance);
            // Copies the current flag before subscribing, because later updates arrive only
            // through the PropertyChanged handler.
            IsSearchInProgress = SearchViewModel.IsSearchInProgress;

            SearchResultsActionBarViewModel = searchResultsActionBarViewModelFactory(searchViewModel);
            CompositeSearchWarningViewModel = compositeSearchWarningViewModelFactory(searchViewModel);
            SearchViewModel.PropertyChanged += SearchViewModel_PropertyChanged;

            // Default
            SelectedOrderResultsBy = allowRelevance ? SearchOrderResultsByEnum.Relevance : SearchOrderResultsByEnum.BeginningTime;
        }

        public void LoadStateFrom(CentralizedSearchState state)
        {
            // Each stored value is nullable; a missing one leaves the current selection untouched.
            if (state.SelectedObjectIndication.HasValue)
            {
                // The stored integer is cast back to the enum; values matching neither Show nor
                // Hide are ignored.
                switch ((SearchObjectIndicationsEnum)state.SelectedObjectIndication.Value)
                {
                    case SearchObjectIndicationsEnum.Show:
                        SelectedObjectIndication = Strings.BoundingBoxesDropdownShow;
                        break;
                    case SearchObjectIndicationsEnum.Hide:
                        SelectedObjectIndication = Strings.BoundingBoxesDropdownHide;
                        break;
                    default:
                        // No valid state information found
                        break;
                }
            }

            if (state.SelectedOrderResultsBy.HasValue)
            {
                var orderResultsBy = (SearchOrderResultsByEnum)state.SelectedOrderResultsBy.Value;

                // Example: a stored Relevance on a server that disallows multiple simultaneous
                // searches becomes BeginningTime, since Relevance is absent from OrderResultsBy.
                if (!AllowRelevance() && orderResultsBy == SearchOrderResultsByEnum.Relevance)
                {
                    // Revert to default of BeginningTime if Relevance not allowed, even if stored state for that exists
                    SelectedOrderResultsBy = SearchOrderResultsByEnum.BeginningTime;
                }
                else
                {
                    SelectedOrderResultsBy = orderResultsBy;
                }
            }

            if (state.SelectedDetailsPaneIndex.HasValue)
            {
                // The stored index is applied as is, without a range check against the available
                // panes.
                SelectedDetailsPaneIndex = state.SelectedDetailsPaneIndex.Value;
            }
        }

        public void SaveStateTo(CentralizedSearchState state)
        {
            // Object indications
            state.SelectedObjectIndication = SelectedObjectIndication.Equals(Strings.BoundingBoxesDropdownShow, StringComparison.CurrentCultureIgnoreCase)
                ? (int)SearchObjectIndicationsEnum.Show
                : (int)SearchObjectIndicationsEnum.Hide;

            // Sort
            state.SelectedOrderResultsBy = (int)SelectedOrderResultsBy;

            // Pane indices
            state.SelectedDetailsPaneIndex = SelectedDetailsPaneIndex;
        }

        private int GetResultsCount()
        {
            var resultCount = SearchViewModel.SearchResults.Count;
            return resultCount;
        }

        /// <summary>
        /// True when the master server allows multiple simultaneous searches; this alone decides
        /// whether Relevance is offered and used as the default.
        /// </summary>
        private bool AllowRelevance() => SearchViewModel.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().MultipleSimultaneousSearches;

        private void SearchViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Either a new result list or a change in ShowPartialResults may change the visible
            // count, so both texts derived from the count are refreshed.
            if (e.PropertyName == nameof(SearchViewModel.SearchResults) || (e.PropertyName == nameof(SearchViewModel.ShowPartialResults)))
            {
                OnPropertyChanged(nameof(ResultCountText));
                OnPropertyChanged(nameof(ResultsAvailable));
            }
            else if (e.PropertyName == nameof(SearchViewModel.IsSearchInProgress))
            {
                // The scope boundaries are re-raised whenever a search starts or stops, because
                // they are read live from the selected time scope.
                OnPropertyChanged(nameof(ScopeFrom));
                OnPropertyChanged(nameof(ScopeTo));
                IsSearchInProgress = SearchViewModel.IsSearchInProgress;
            }
        }

        private static List<string> FillObjectIndications()
        {
            return new List<string>
            {
                Strings.BoundingBoxesDropdownShow,
                Strings.BoundingBoxesDropdownHide
            };
        }

        private List<SearchOrderResultsByEnum> FillOrderResultsBy(bool allowRelevance)
        {
            var orderBy = new List<SearchOrderResultsByEnum>
            {
                SearchOrderResultsByEnum.BeginningTime,
                SearchOrderResultsByEnum.EndTime,
                SearchOrderResultsByEnum.Source,
                SearchOrderResultsByEnum.Title
            };

            // Relevance is inserted at index 0 so that, when allowed, it is the first option,
            // matching the default chosen in the constructor.
            if (allowRelevance)
                orderBy.Insert(0, SearchOrderResultsByEnum.Relevance);

            return orderBy;
        }

        #region IDisposable Support

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs once, and only from the public Dispose.
            if (disposing && !_disposed)
            {
                _disposed = true;

                if (SearchViewModel != null)
                {
                    SearchViewModel.PropertyChanged -= SearchViewModel_PropertyChanged;
                }

                // Both children were created by this instance's constructor, so this instance
                // disposes them.
                SearchResultsActionBarViewModel.Dispose();

                CompositeSearchWarningViewModel.Dispose();
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
