using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.UI.Common.WPF.Utils.StatusMessage;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Search;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// ViewModel for the composite search warning banner control.
    /// </summary>
    internal class CompositeSearchWarningViewModel : ViewModelBase, ICompositeSearchWarningViewModel, IDisposable
    {
        #region - Constructor -
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeSearchWarningViewModel" /> class.
        /// </summary>
        /// <param name="searchViewModel">The search view model.</param>
        public CompositeSearchWarningViewModel([NotNull] ISearchViewModel searchViewModel)
        {
            #region Validation

            // Validated before the event subscription below, so a null argument fails here and not
            // with a NullReferenceException on the subscription.
            searchViewModel.NullCheck(nameof(searchViewModel));

            #endregion Validation

            SearchViewModel = searchViewModel;
            // This handler keeps a reference from the search view model to this instance until
            // Dispose detaches it.
            SearchViewModel.PropertyChanged += SearchViewModel_PropertyChanged;

            // The button text is set once here because the handler only refreshes it when
            // ShowPartialResults changes.
            SetShowOrHidePartialResultsButtonText();

            ShowOrHidePartialResultsCommand = new DelegateCommand(o => ShowOrHidePartialResults());
        }
        #endregion - Constructor -

        #region - Properties -

        /// <summary>
        /// Gets the search view model.
        /// </summary>
        public ISearchViewModel SearchViewModel { get; private set; }

        /// <summary>
        /// Gets the show or hide partial results command.
        /// This command is used to show or hide partial results based on the current state.
        /// The command is bound to a button in the UI.
        /// </summary>
        public ICommand ShowOrHidePartialResultsCommand { get; private set; }

        private string _showOrHidePartialResultsButtonText;
        /// <summary>
        /// Gets the show or hide partial results button text.
        /// </summary>
        /// <value>The button text.</value>
        public string ShowOrHidePartialResultsButtonText
        {
            get { return _showOrHidePartialResultsButtonText; }
            private set => SetProperty(ref _showOrHidePartialResultsButtonText, value);
        }

        private string _warningText;
        /// <summary>
        /// Gets the warning text.
        /// </summary>
        /// <value>The warning text message.</value>
        public string WarningText
        {
            get { return _warningText; }
            private set => SetProperty(ref _warningText, value);
        }
        #endregion - Properties -

        #region - Methodds -

        /// <summary>
        /// Handles the PropertyChanged event of the SearchViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void SearchViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // IgnoredSearchFilters changes only the message, not the button, so the button text is
            // not refreshed here.
            if(e.PropertyName == nameof(ISearchViewModel.IgnoredSearchFilters))
            {
                SetWarningText();
            }

            // ShowPartialResults selects both the "displayed"/"hidden" wording of the message and
            // the Show/Hide button label, so both are refreshed.
            if(e.PropertyName == nameof(ISearchViewModel.ShowPartialResults))
            {
                SetWarningText();
                SetShowOrHidePartialResultsButtonText();
            }
        }

        /// <summary>
        /// Switches the show/hide partial results state.
        /// </summary>
        private void ShowOrHidePartialResults()
        {
            // Only the search view model's flag is toggled; the raised PropertyChanged then
            // updates the button text and warning through the handler.
            SearchViewModel.ShowPartialResults = !SearchViewModel.ShowPartialResults;
        }

        /// <summary>
        /// Sets the show or hide partial results button text.
        /// Based on whether the search results are currently shown or hidden.
        /// </summary>
        private void SetShowOrHidePartialResultsButtonText()
        {
            // The label names the action the button will take: "show" while results are hidden,
            // "hide" while they are shown.
            var buttonText = !SearchViewModel.ShowPartialResults
                ? Strings.CompositeSearchWarningShowResultsButton
                : Strings.CompositeSearchWarningHideResultsButton;

            ShowOrHidePartialResultsButtonText = buttonText;
        }

        /// <summary>
        /// Sets the warning text based on the ignored filters and either whether partial results are shown.
        /// </summary>
        private void SetWarningText()
        {
            // With no ignored filters the warning stays empty.
            var warningText = string.Empty;

            if(SearchViewModel.IgnoredSearchFilters.Count == 1)
            {
                var filterWarningMessageText = SearchViewModel.ShowPartialResults
                                                   ? Strings.CompositeSearchWarningMessageTextSingleFilterResultDisplayed
                                                   : Strings.CompositeSearchWarningMessageTextSingleFilterResultHidden;

                // One filter: its name fills the middle slot of the shared format, between the
                // singular message and the full stop.
                warningText = string.Format(CultureInfo.CurrentCulture, Strings.CompositeSearchWarningMessageFormat, filterWarningMessageText, SearchViewModel.IgnoredSearchFilters.ElementAt(0).Name, Strings.CompositeSearchWarningMessageFilterFullStop);
            }
            else if(SearchViewModel.IgnoredSearchFilters.Count > 1)
            {
                var filterWarningMessageText = SearchViewModel.ShowPartialResults
                                                   ? Strings.CompositeSearchWarningMessageTextMultipleFiltersResultsDisplayed
                                                   : Strings.CompositeSearchWarningMessageTextMultipleFiltersResultsHidden;

                // Two or more filters: the names are joined in collection order with the resource
                // separator, e.g. "A", "B" and "C" with ", " give "A, B, C".
                var searchFiltersTogether = string.Join(Strings.CompositeSearchWarningMessageFilterSeperator, SearchViewModel.IgnoredSearchFilters.Select(i => i.Name));

                warningText = string.Format(CultureInfo.CurrentCulture, Strings.CompositeSearchWarningMessageFormat, filterWarningMessageText, searchFiltersTogether.ToString(), Strings.CompositeSearchWarningMessageFilterFullStop);
            }

            WarningText = warningText;
        }

        #region - IDisposable -

        private bool _disposed;
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first, and the handler is detached only on the
            // disposing path.
            if(disposing && !_disposed)
            {
                _disposed = true;

                if(SearchViewModel != null)
                {
                    SearchViewModel.PropertyChanged -= SearchViewModel_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion - IDisposable -
        #endregion - Methodds -
    }
}
