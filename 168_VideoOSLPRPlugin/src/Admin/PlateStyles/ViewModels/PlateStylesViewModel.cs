/*
 * Generic base for paged, filterable list tabs. Subclasses fill AllValues and supply
 * FilterCriteria; Filter builds FilteredValues, and RefreshView aligns the page start to a page
 * boundary and fills ListedValues with one page. MinValueCurrentPage is the 1-based index of the
 * first shown item, or 0 when nothing is shown. Changing CurrentRange or FilterText refreshes at
 * once, and the navigation commands move the start by one page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles.ViewModels
{
    internal abstract class PlateStylesViewModel<T> : PlateStylesViewModel
    {
        public int CurrentRange
        {
            get => _currentRange;
            set
            {
                SetProperty(ref _currentRange, value, nameof(CurrentRange));
                // A new page size immediately re-aligns the start and reloads the visible page.
                RefreshView();
            }
        }

        public int MinValueCurrentPage
        {
            get => _minValueCurrentPage;
            set
            {
                SetProperty(ref _minValueCurrentPage, value, nameof(MinValueCurrentPage));
                // Both displayed bounds depend on the start, so their change notices are raised
                // with it.
                OnPropertyChanged(nameof(MaxValueCurrentPage));
                OnPropertyChanged(nameof(MinMaxValueCurrentPage));
            }
        }

        /// <summary>
        /// Index of the last shown item, capped at the filtered count: start 101, range 50 and 120
        /// items give min(150, 120) = 120.
        /// </summary>
        public int MaxValueCurrentPage => Math.Min(MinValueCurrentPage + CurrentRange - 1, FilteredValues.Count());

        public string MinMaxValueCurrentPage => $"{MinValueCurrentPage} - {MaxValueCurrentPage}";

        public ObservableCollection<T> ListedValues
        {
            get => _listedValues;
            set => SetProperty(ref _listedValues, value, nameof(ListedValues));
        }

        public bool IsNavigatePreviousButtonEnabled => MinValueCurrentPage > 1;

        /// <summary>
        /// Next is enabled only while items exist beyond the current page.
        /// </summary>
        public bool IsNavigateNextButtonEnabled => MaxValueCurrentPage < FilteredValues?.Count();

        /// <summary>
        /// Each read of the property creates a new command instance.
        /// </summary>
        public ICommand NavigatePrevious => new DelegateCommand(OnNavigatePrevious, x => true);

        public ICommand NavigateNext => new DelegateCommand(OnNavigateNext, x => true);

        public string FilterText
        {
            get => _filterText;
            set
            {
                SetProperty(ref _filterText, value, nameof(FilterText));
                Filter();
            }
        }

        /// <summary>
        /// Page-size choices shown to the user; the default of 50 is among them.
        /// </summary>
        public ObservableCollection<int> PagesRange { get; set; } 
            = new ObservableCollection<int>
            {
                10, 20, 50, 100, 500, 1000
            };

        private const int DefaultRange = 50;
        protected ObservableCollection<T> AllValues;
        /// <summary>
        /// Holds either AllValues itself or a lazy Where query over it, so each enumeration applies
        /// the filter to AllValues' current contents.
        /// </summary>
        protected IEnumerable<T> FilteredValues { get; private set; } = new List<T>();
        protected readonly PluginCommandClientWrapper PluginCommandClientWrapper;
        /// <summary>
        /// Subclasses may create this; Dispose cancels it only when one exists.
        /// </summary>
        protected System.Threading.CancellationTokenSource CancellationTokenSource;
        private ObservableCollection<T> _listedValues;
        private string _filterText;
        private int _currentRange;
        private int _minValueCurrentPage;

        protected abstract void Init();
        protected abstract bool FilterCriteria(T item, string filter);
        protected abstract void Dispose(bool disposing);

        protected PlateStylesViewModel(PluginCommandClientWrapper pluginCommandClientWrapper)
        {
            pluginCommandClientWrapper.NullCheck(nameof(pluginCommandClientWrapper));

            PluginCommandClientWrapper = pluginCommandClientWrapper;
            // The CurrentRange setter already runs RefreshView here. FilteredValues is still the
            // initial empty list, so pagination resets to 0 without touching AllValues, which is
            // assigned afterwards.
            CurrentRange = DefaultRange;
            ResetPagination();
            AllValues = new ObservableCollection<T>();
        }

        protected void RefreshView()
        {
            RefreshMinMaxValues();
            PopulateListedValues();
        }

        private void ResetPagination()
        {
            // 0 marks that no page is shown.
            MinValueCurrentPage = 0;
        }

        protected void RefreshMinMaxValues()
        {
            if (FilteredValues.Any())
            {
                // lastGroup is the page count, for example 120 items at range 50 give 119/50+1 =
                // 3. currentMaxGroup is the page number computed from the current start.
                var lastGroup = (FilteredValues.Count() - 1) / CurrentRange + 1;
                var currentMaxGroup = (MinValueCurrentPage / CurrentRange) + 1;

                // The start lies past the last page, for example after a filter shrank the list,
                // so it jumps to the first item of the last page. With 30 items, range 50 and
                // start 101: 101/50+1 = 3 > 1, so the start becomes 1.
                if (currentMaxGroup > lastGroup)
                {
                    MinValueCurrentPage = Math.Max(1, (lastGroup - 1) * CurrentRange + 1);
                }
                else if ((MinValueCurrentPage - 1) % CurrentRange != 0)
                {
                    // Snaps a misaligned start back to its page boundary. With start 51 and the
                    // range changed to 20: 50 % 20 = 10, so the start becomes 41. From start 0,
                    // (0-1) % 50 is -1 in C#, which gives 1.
                    MinValueCurrentPage = Math.Max(1, MinValueCurrentPage - ((MinValueCurrentPage - 1) % CurrentRange));
                }
                else
                {
                    // The start is unchanged, so the setter does not run; notices are raised here
                    // because the filtered count may have changed.
                    OnPropertyChanged(nameof(MaxValueCurrentPage));
                    OnPropertyChanged(nameof(MinMaxValueCurrentPage));
                }
            }
            else
            {
                ResetPagination();
            }

            OnPropertyChanged(nameof(IsNavigatePreviousButtonEnabled));
            OnPropertyChanged(nameof(IsNavigateNextButtonEnabled));
        }

        protected void PopulateListedValues()
        {
            // With a start of 0, Skip gets -1 and skips nothing, because LINQ treats counts of
            // zero or less as zero; Take then limits the result to one page.
            ListedValues = new ObservableCollection<T>(FilteredValues.Skip(Math.Max(0, MinValueCurrentPage) - 1).Take(CurrentRange));
        }

        protected void Filter()
        {
            // A null or empty filter shows every value.
            FilteredValues = !string.IsNullOrEmpty(_filterText)
                ? AllValues.Where(x => FilterCriteria(x, _filterText))
                : AllValues;
            RefreshView();
        }

        private void OnNavigateNext(object obj)
        {
            // Moves one page forward without re-alignment; this depends on the start already being
            // on a boundary.
            MinValueCurrentPage += CurrentRange;
            OnPropertyChanged(nameof(IsNavigatePreviousButtonEnabled));
            OnPropertyChanged(nameof(IsNavigateNextButtonEnabled));
            PopulateListedValues();
        }

        private void OnNavigatePrevious(object obj)
        {
            // Clamped so going back never drops below the first item.
            MinValueCurrentPage = Math.Max(1, MinValueCurrentPage - CurrentRange);
            OnPropertyChanged(nameof(IsNavigatePreviousButtonEnabled));
            OnPropertyChanged(nameof(IsNavigateNextButtonEnabled));
            PopulateListedValues();
        }

        public override void Dispose()
        {
            if (CancellationTokenSource != null)
            {
                if (!CancellationTokenSource.IsCancellationRequested)
                {
                    CancellationTokenSource.Cancel();
                }
            }

            // Subclass cleanup runs after any pending work has been asked to cancel.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
