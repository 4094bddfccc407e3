/*
 * A session turns a search text into matching item rows and keyword suggestions. It works over
 * indexes and keywords fixed when the session is created. UpdateAsync splits and upper-cases the
 * text, then runs Match on the thread pool. Match narrows item ids word by word and picks the
 * suggestions. The results are then written into the two observable collections. Each category
 * result fills its slice of Items through a shared running offset. Expanding or collapsing a
 * header re-lays out the same slices without matching again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    /// <summary>
    /// A search over the indexed categories: the rows that match the last text and the keywords to suggest.
    /// </summary>
    public interface ISearchSession
    {
        ObservableCollection<IKeyword> Keywords { get; }
        ObservableCollection<ISearchItem> Items { get; }
        Task UpdateAsync(string text);
    }

    /// <summary>
    /// What a session shows: at most MaxVisibleKeywords suggested keywords, and the categories in display order.
    /// </summary>
    public class SessionOptions
    {
        public SessionOptions(int maxVisibleKeywords, params SearchCategoryOptions[] categoryOptions)
        {
            MaxVisibleKeywords = maxVisibleKeywords;
            // With no category options, params gives an empty array and the session shows no rows.
            CategoryOptions = categoryOptions;
        }

        public int MaxVisibleKeywords { get; }
        public IEnumerable<SearchCategoryOptions> CategoryOptions { get; }
    }

    internal class SearchSession : ISearchSession
    {
        private readonly Keyword[] _keywords;
        private readonly int _maxVisibleKeywords;
        private readonly ICategoryResults[] _categoryResults;

        public SearchSession(IDictionary<Category, CategoryIndex> indexes, Keyword[] keywords, SessionOptions options)
        {
            _keywords = keywords;
            _maxVisibleKeywords = options.MaxVisibleKeywords;
            // A category that has no built index still gets a result object, created with a null
            // index.
            _categoryResults = options.CategoryOptions
                .Select(o => o.Category.CreateResultInstance(indexes.TryGetValue(o.Category, out var index) ? index : null, o))
                .ToArray();
            foreach (var categoryResults in _categoryResults)
                categoryResults.HeaderExpandedChanged += (sender, e) => OnIsExpandedChanged();
        }

        public ObservableCollection<IKeyword> Keywords { get; } = new ObservableCollection<IKeyword>();

        public ObservableCollection<ISearchItem> Items { get; } = new ObservableCollection<ISearchItem>();

        /// <summary>
        /// Every word of the text must match (in part, case-insensitive) a keyword of an item; an empty text
        /// matches every item. The keywords that match the last word are suggested, best scores first.
        /// </summary>
        public async Task UpdateAsync(string text)
        {
            // Quotes act as separators: for the text front "door the words are FRONT and DOOR.
            // They are upper-cased to match against UpperCaseText.
            var words = (text ?? string.Empty).Split(new[] { ' ', '\t', '"' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(w => w.ToUpperInvariant()).ToArray();
            // Only Match runs off the caller's thread; the collections are changed after the
            // await, on the captured context.
            var result = await Task.Run(() => Match(words));

            Keywords.Clear();
            foreach (var keyword in result.Item2)
                Keywords.Add(keyword);

            // Each category result writes its rows from offset onward and advances offset. Rows
            // past the new total are left over from the previous update and are removed; for
            // example, 10 old rows and 6 new ones remove 4.
            int offset = 0;
            foreach (var categoryResults in _categoryResults)
                categoryResults.OnFilterChanged(Items, result.Item1, ref offset);
            while (Items.Count > offset)
                Items.RemoveAt(Items.Count - 1);
        }

        private Tuple<ItemIdMatch[], Keyword[]> Match(string[] words)
        {
            // With no words this stays null, and that null, not an empty array, is what reaches
            // the category results.
            ItemIdMatch[] matches = null;
            foreach (var word in words)
            {
                // Collects an item id and keyword pair for every keyword containing the word,
                // sorted by item id before the ordered steps that follow.
                var wordMatches = _keywords.Where(k => k.UpperCaseText.Contains(word))
                    .SelectMany(k => k.MatchingSearchItemIds.Select(id => new ItemIdMatch(id, k)))
                    .OrderBy(m => m.ItemId)
                    .CompactOrdered();
                // The first word seeds the set and each later word intersects it, so cam front
                // keeps only items matching both. ToArray fixes each round's result.
                matches = (matches == null ? wordMatches : matches.IntersectOrdered(wordMatches)).ToArray();
            }
            // With an empty text the last word is empty, which every keyword contains. The
            // suggestions are then the first visible keywords up to the limit.
            var lastWord = words.LastOrDefault() ?? string.Empty;
            var suggested = _keywords.Where(k => k.IsVisible && k.UpperCaseText.Contains(lastWord)).Take(_maxVisibleKeywords).ToArray();
            return Tuple.Create(matches, suggested);
        }

        private void OnIsExpandedChanged()
        {
            // The same running-offset pass as UpdateAsync, but nothing is matched or removed.
            int offset = 0;
            foreach (var categoryResults in _categoryResults)
                categoryResults.OnIsExpandedChanged(Items, ref offset);
        }
    }
}
