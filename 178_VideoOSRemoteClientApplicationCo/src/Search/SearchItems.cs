using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    /// <summary>
    /// A row of the search results: an item, a category header or a separator.
    /// </summary>
    public interface ISearchItem
    {
        string Title { get; }
    }

    /// <summary>
    /// A search result row for one item of a category.
    /// </summary>
    public interface ISearchItem<out T> : ISearchItem
    {
        T Item { get; }

        /// <summary>
        /// The keywords that matched this item, as one text.
        /// </summary>
        string MatchingKeywordText { set; }
    }

    /// <summary>
    /// The header row of a category: its match count and whether it shows all matches.
    /// </summary>
    public interface ISearchItemHeader : ISearchItem
    {
        int Count { set; }
        bool IsExpandable { set; }
        bool IsExpanded { get; }
        event EventHandler IsExpandedChanged;
    }

    public interface IKeyword
    {
        string Text { get; }
    }

    /// <summary>
    /// Gives the keywords under which an item of the configuration is found.
    /// </summary>
    public interface ISearchKeywordProvider
    {
        IEnumerable<KeywordData> GenerateKeywords(IServerConfiguration serverConfiguration, object item);
    }

    /// <summary>
    /// Gives the items of a category.
    /// </summary>
    public interface ISearchCategoryProvider
    {
        /// <summary>
        /// The categories to index; raised again when their items change.
        /// </summary>
        IEnumerable<Category> Categories { get; }
        event EventHandler ConfigurationChanged;
        Task<T[]> BuildCategoryIndexAsync<T>(Category<T> category) where T : class;
    }

    internal interface ICategoryResults
    {
        event EventHandler HeaderExpandedChanged;
        SearchCategoryOptions Options { get; }
        void UpdateCategoryIndex(CategoryIndex categoryIndex);
        void OnFilterChanged(System.Collections.ObjectModel.ObservableCollection<ISearchItem> items, IEnumerable<ItemIdMatch> itemIdMatches, ref int offset);
        void OnIsExpandedChanged(System.Collections.ObjectModel.ObservableCollection<ISearchItem> items, ref int offset);
    }

    /// <summary>
    /// How a category's results are shown.
    /// </summary>
    public abstract class SearchCategoryOptions
    {
        protected SearchCategoryOptions(Category category, int collapsedCount, int maxVisibleCount)
        {
            Category = category;
            CollapsedCount = collapsedCount;
            MaxVisibleCount = maxVisibleCount;
        }

        public Category Category { get; }

        /// <summary>
        /// Rows shown while the header is collapsed.
        /// </summary>
        public int CollapsedCount { get; }

        /// <summary>
        /// Rows shown at most.
        /// </summary>
        public int MaxVisibleCount { get; }
    }

    public class SearchCategoryOptions<T> : SearchCategoryOptions where T : class
    {
        public SearchCategoryOptions(Category<T> category, int collapsedCount, int maxVisibleCount, Func<T, ISearchItem<T>> searchItemFactoryMethod, Func<ISearchItemHeader> headerItemFactoryMethod, Func<ISearchItem> separatorFactoryMethod)
            : base(category, collapsedCount, maxVisibleCount)
        {
            SearchItemFactoryMethod = searchItemFactoryMethod;
            HeaderItemFactoryMethod = headerItemFactoryMethod;
            SeparatorFactoryMethod = separatorFactoryMethod;
        }

        public Func<T, ISearchItem<T>> SearchItemFactoryMethod { get; }
        public Func<ISearchItemHeader> HeaderItemFactoryMethod { get; }
        public Func<ISearchItem> SeparatorFactoryMethod { get; }
    }
}
