/*
 * Keeps one category's rows in a flat ObservableCollection shared by several categories: a
 * separator before every category but the first, then its header, then its visible items.
 * OnFilterChanged rebuilds the matches and the rows, while OnIsExpandedChanged re-cuts the stored
 * matches after an expand or collapse. Both take offset by ref as the position where this category
 * starts and leave it where the next one starts, so categories must be visited in the same order
 * each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using VideoOS.RemoteClient.Application.Components.Search.resources;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    internal class CategoryResults<T> : ICategoryResults where T : class
    {
        private CategoryIndex<T> _categoryIndex;
        private readonly SearchCategoryOptions<T> _options;
        private readonly ISearchItemHeader _headerItem;
        private readonly Comparer<ISearchItem> _searchItemComparer;
        /// <summary>
        /// Counts the item rows this category owns, excluding separator and header; it is passed by
        /// ref to the update helper and then added to offset.
        /// </summary>
        private int _itemCount;
        /// <summary>
        /// Kept from the last filter and capped at MaxVisibleCount, so OnIsExpandedChanged can show
        /// them again without filtering again.
        /// </summary>
        private SearchItemMatch[] _currentMatches;

        public CategoryResults(CategoryIndex<T> categoryIndex, SearchCategoryOptions<T> options)
        {
            _categoryIndex = categoryIndex;
            _options = options;
            _searchItemComparer = Comparer<ISearchItem>.Create(CompareSearchItems);
            
            _itemCount = 0;
            _currentMatches = new SearchItemMatch[0];
            // One header is made per results object and reused across refilters, so its expanded
            // state persists.
            _headerItem = _options.HeaderItemFactoryMethod();
        }

        public event EventHandler HeaderExpandedChanged
        {
            add => _headerItem.IsExpandedChanged += value;
            remove => _headerItem.IsExpandedChanged -= value;
        }

        public SearchCategoryOptions Options => _options;

        public void UpdateCategoryIndex(CategoryIndex categoryIndex)
        {
            _categoryIndex = (CategoryIndex<T>) categoryIndex;
        }

        public void OnFilterChanged(ObservableCollection<ISearchItem> items, IEnumerable<ItemIdMatch> itemIdMatches, ref int offset)
        {
            if (_categoryIndex == null) return;

            // add separator if needed
            if (offset > 0)
            {
                // A row already at this position is taken to be the separator, which is only added
                // at the end of the collection. A first category with three items leaves offset at
                // 4, so the next category adds its separator at 4 and its header at 5.
                if (offset == items.Count)
                {
                    items.Add(_options.SeparatorFactoryMethod());
                }
                offset++;
            }
            if (offset == items.Count)
            {
                items.Add(_headerItem);
            }
            offset++;

            // Null means no filter: every id in the index matches, with no keywords.
            itemIdMatches = itemIdMatches ?? Enumerable.Range(_categoryIndex.IdOffset, _categoryIndex.Count)
                                                       .Select(id => new ItemIdMatch(id));


            // get all matches
            var fullMatch = itemIdMatches.Where(m => _categoryIndex.Contains(m.ItemId))
                                         .Select(m => new {Item = _categoryIndex[m.ItemId], Keywords = m.Keywords})
                                         .Select(m => new SearchItemMatch(_options.SearchItemFactoryMethod(m.Item), m.Keywords))
                                         .Take(_options.MaxVisibleCount + 1)
                                         .ToArray();                            

            // limit visible matches and update header
            _headerItem.Count = fullMatch.Length;
            // At most MaxVisibleCount + 1 items were built, so the header count only passes
            // MaxVisibleCount when more matches exist. With 50 visible and 200 matches, the header
            // shows 51 and 50 are kept.
            _currentMatches = fullMatch.Take(_options.MaxVisibleCount).ToArray();

            // only take collapsed amount if collapsed
            var itemsToShow = _currentMatches.Select(m => m.SearchItem);
            // The header is expandable only if collapsing would hide some of the kept matches.
            _headerItem.IsExpandable = _currentMatches.Length > _options.CollapsedCount; 
            if (!_headerItem.IsExpanded) itemsToShow = itemsToShow.Take((this.Options as SearchCategoryOptions<T>).CollapsedCount);

            //update items
            UpdateObservableCollection.Update<ISearchItem>(items, itemsToShow, _searchItemComparer, offset, ref _itemCount);
            // Keywords are paired with each shown item by finding its match in _currentMatches
            // with the same comparer that placed the rows.
            items.Skip(offset).Take(_itemCount).OfType<ISearchItem<T>>()
                 .Select(item => new {Item = item, Match = _currentMatches.FirstOrDefault(c => _searchItemComparer.Compare(c.SearchItem, item) == 0) })
                 .Where(m => m.Match != null)
                 .ForEach(m => m.Item.MatchingKeywordText = string.Join(Strings.KeywordListSeparator, m.Match.Keywords));
            offset += _itemCount;
        }

        /// <summary>
        /// Assumes the separator and header are already in place, so it only steps over them.
        /// </summary>
        public void OnIsExpandedChanged(ObservableCollection<ISearchItem> items, ref int offset)
        {
            // skip to header
            if (offset > 0) offset++;
            offset++;
            
            var itemsToShow = _currentMatches.Select(m => m.SearchItem);
            if (!_headerItem.IsExpanded) itemsToShow = itemsToShow.Take(_options.CollapsedCount);

            UpdateObservableCollection.Update<ISearchItem>(items, itemsToShow, _searchItemComparer, offset, ref _itemCount);
            items.Skip(offset).Take(_itemCount).OfType<ISearchItem<T>>()
                 .Select(item => new {Item = item, Match = _currentMatches.FirstOrDefault(c => _searchItemComparer.Compare(c.SearchItem, item) == 0) })
                 .Where(m => m.Match != null)
                 .ForEach(m => m.Item.MatchingKeywordText = string.Join(Strings.KeywordListSeparator, m.Match.Keywords));
            offset += _itemCount;
        }

        /// <summary>
        /// Ties on title fall back to the items' hash codes, and a 0 result is also how shown rows
        /// are paired with their matches for keyword text.
        /// </summary>
        private int CompareSearchItems(ISearchItem sib1, ISearchItem sib2)
        {
            int result = string.Compare(sib1.Title, sib2.Title, StringComparison.OrdinalIgnoreCase);
            if (result == 0)
            {
                var item1 = sib1 as ISearchItem<T>;
                var item2 = sib2 as ISearchItem<T>;

                result = item1.Item.GetHashCode().CompareTo(item2.Item.GetHashCode());
            }
            return result;
        }

        private class SearchItemMatch
        {
            public ISearchItem<T> SearchItem { get; private set; }
            public IEnumerable<Keyword> Keywords { get; private set; }

            public SearchItemMatch(ISearchItem<T> searchItem, IEnumerable<Keyword> keywords)
            {
                SearchItem = searchItem;
                Keywords = keywords;
            }
        }
    }
}
