/*
 * Runs a dialog that lists stored search templates and opens the chosen one. Loading the window,
 * editing the filter text and toggling the private-only check box each call
 * FindSearchTemplatesAsync. That call fetches up to MaxSearchTemplateResults templates, turns each
 * into a list item through CreateSearchTemplateListItem and selects the first. Overlapping fetches
 * share one CancellationTokenSource field, so only the latest call updates the list and panels.
 * The Open button, which a double-click on an item also triggers, loads the selected template and
 * closes the dialog only on success.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    using Microsoft.Win32;

    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.UI.Search;
    using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization;
    using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
    using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;
    using VideoOS.UI.Common.WPF.Annotations;
    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.Utilities.Validation;

    /// <summary>
    /// Interaction logic for OpenSearchTemplateDialog.xaml
    /// </summary>
    internal partial class OpenSearchTemplateDialog : INotifyPropertyChanged
    {
        /// <summary>
        /// Only one page is requested, always starting at offset 0, so templates beyond this count
        /// are not listed.
        /// </summary>
        internal const int MaxSearchTemplateResults = 1000;

        private readonly ISearchTemplateManager _searchTemplateManager;
        private readonly ISearchSerializer _searchSerializer;
        /// <summary>
        /// Replaced on every fetch; cancelling the previous source marks older fetches that are
        /// still running as stale.
        /// </summary>
        private CancellationTokenSource _cancelSearchTokenSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenSearchTemplateDialog"/> class.
        /// </summary>
        /// <param name="searchTemplateManager">The search template manager.</param>
        /// <param name="searchSerializer">The search serializer.</param>
        public OpenSearchTemplateDialog([NotNull] ISearchTemplateManager searchTemplateManager, [NotNull] ISearchSerializer searchSerializer)
        {
            searchTemplateManager.NullCheck(nameof(searchTemplateManager));
            searchSerializer.NullCheck(nameof(searchSerializer));

            _searchTemplateManager = searchTemplateManager;
            _searchSerializer = searchSerializer;

            InitializeComponent();
        }

        /// <summary>
        /// Backing field; the setter raises PropertyChanged so the bound selection follows changes
        /// made in code, such as picking the first template.
        /// </summary>
        private SearchTemplateListItem __selectedSearchTemplate;

        public SearchTemplateListItem SelectedSearchTemplate
        {
            get => __selectedSearchTemplate;
            set
            {
                __selectedSearchTemplate = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the search templates.
        /// </summary>
        /// <value>
        /// The search templates.
        /// </value>
        public BulkObservableCollection<SearchTemplateListItem> SearchTemplates { get; } =
            new BulkObservableCollection<SearchTemplateListItem>();

        private async Task FindSearchTemplatesAsync()
        {
            // The token is not passed to the manager; cancellation only tells an earlier call,
            // once its await returns, to discard its result.
            _cancelSearchTokenSource?.Cancel();
            _cancelSearchTokenSource = new CancellationTokenSource();

            var token = _cancelSearchTokenSource.Token;
            SearchTemplates.Clear();

            _messagePanel.Visibility = Visibility.Hidden;
            _loadingPanel.Visibility = Visibility.Visible;

            var result = await _searchTemplateManager.FindSearchTemplatesAsync(MaxSearchTemplateResults, 0,
                _searchTemplateFilter.SearchText, _checkBoxPrivateTemplateOnly.IsChecked.GetValueOrDefault(false));

            // A newer fetch has started, so this result is dropped and the loading panel is left
            // for the newer call to hide.
            if (token.IsCancellationRequested)
            {
                return;
            }

            _loadingPanel.Visibility = Visibility.Hidden;

            if (result.Success)
            {
                SearchTemplates.Clear();
                // The whole list is added in one AddRange call announced as a Reset.
                SearchTemplates.AddRange(result.SearchTemplates.Select(t => CreateSearchTemplateListItem(_searchSerializer, t)), NotifyCollectionChangedAction.Reset);

                if (SearchTemplates.Any())
                {
                    SelectedSearchTemplate = SearchTemplates.First();
                }
                else
                {
                    // A filter counts as used when the search text is non-empty or private-only is
                    // checked; for example, empty text with the box unchecked shows the plain
                    // no-templates text.
                    var filterUsed = !string.IsNullOrEmpty(_searchTemplateFilter.SearchText) || _checkBoxPrivateTemplateOnly.IsChecked.GetValueOrDefault(false);
                    _message.Text = filterUsed ? Strings.OpenSearchTemplateDialog_NoSearchTemplatesMatchesFilter : Strings.OpenSearchTemplateDialog_NoSearchTemplates;
                    _messagePanel.Visibility = Visibility.Visible;
                }
            }
            else
            {
                _message.Text = Strings.OpenSearchTemplateDialog_UnableToLoadTemplates;
                _messagePanel.Visibility = Visibility.Visible;
            }
        }

        internal static SearchTemplateListItem CreateSearchTemplateListItem(ISearchSerializer serializer, ISearchTemplate searchTemplate)
        {
            // Deserializes without a data provider; the resulting errors decide whether the
            // template can be opened and whether it has unknown scope items.
            var deserializeResult = serializer.Deserialize(searchTemplate.SearchQuery, dataProvider: null);

            var unresolvedScopeElements = deserializeResult.Errors
                .OfType<ScopeSerializerError>()
                .Any(e => e.Cause == ScopeSerializerError.ScopeErrors.UnknownItem);

            // The criteria count falls back to 0 when either the serializer data or its item list
            // is null.
            var searchCriteriaCount = deserializeResult.SerializerData?.Items?.Count ?? 0;

            return new SearchTemplateListItem(
                searchTemplate,
                deserializeResult.SearchFilterCategories,
                canBeOpened: !deserializeResult.Errors.Any(e => e.IsCritical),
                hasUnresolvedScopeElements: unresolvedScopeElements,
                searchCriteriaCount,
                ShouldForceIncludeScopeItems(deserializeResult));
        }

        private static bool ShouldForceIncludeScopeItems(DeserializeResult result)
        {
            // True if any filter key across all search definitions' criteria uses scope items; a
            // null SerializerData or SearchDefinitions gives false through the null-coalescing
            // fallback.
            return result.SerializerData?.SearchDefinitions?.SelectMany(d => d.SearchCriteria.AllFilterValues)
                .Select(kvp => kvp.Key)
                .Any(f => f.UsesScopeItems) ?? false;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Icon = OemResourceController.Instance.ApplicationIcon;
            await FindSearchTemplatesAsync();
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            // Templates with critical deserialization errors are ignored here, and the dialog
            // stays open.
            if (!SelectedSearchTemplate.CanBeOpened)
            {
                return;
            }

            var result = _searchTemplateManager.LoadSearchTemplate(SelectedSearchTemplate.SearchTemplate);

            // If loading fails, the dialog stays open.
            if (result.Success)
            {
                Close();
            }
        }

        private void SearchTemplateItem_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click goes through the Open button's Click event, so both paths run the
            // same checks.
            _openButton.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        private async void SearchTemplateFilter_OnSearchTextChanged(object sender, VideoOS.UI.Common.WPF.CustomControls.SearchBox.SearchTextChangedEventArgs e)
        {
            // Each filter change starts a new fetch, which cancels the previous one.
            await FindSearchTemplatesAsync();
        }

        private async void CheckBoxPrivateTemplateOnly_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // Toggling private-only refetches; the flag is read again to choose the empty-list
            // message.
            await FindSearchTemplatesAsync();
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name, for example
            // SelectedSearchTemplate.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
