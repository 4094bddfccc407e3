/*
 * Turns a sequence of search items into keywords by asking every keyword provider for each item's
 * keyword data, and merges entries whose text matches when case is ignored. FromSearchItemsAsync
 * makes a fresh builder for each call and runs the work as a task, so the dictionary is never
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    internal class KeywordBuilder
    {
        /// <summary>
        /// The dictionary is keyed ignoring case, so "Door" and "door" share one builder, whose
        /// text is the spelling seen first.
        /// </summary>
        private readonly Dictionary<string, Keyword.Builder> _keywordBuilderDictionary = new Dictionary<string, Keyword.Builder>(new StringEqualityComparerNoCase());

        public static Task<Keyword[]> FromSearchItemsAsync(IServerConfiguration serverConfiguration, IEnumerable<ISearchKeywordProvider> keywordProviders, IEnumerable<object> searchItems)
            {
                var keywordBuilder = new KeywordBuilder();
                return Task.Factory.StartNew(() => keywordBuilder.FromSearchItemsCore(serverConfiguration, keywordProviders, searchItems));
            }
            
            protected Keyword.Builder AddOrUpdate(KeywordData keywordData, int searchItemId)
            {
                var keywordText = keywordData.Text;
                // Blank or whitespace-only text is dropped, and null is returned instead of a
                // builder.
                if (string.IsNullOrWhiteSpace(keywordText))
                {
                    return null;
                }

                Keyword.Builder keywordBuilder;
                if (!_keywordBuilderDictionary.TryGetValue(keywordText, out keywordBuilder))
                {
                    keywordBuilder = new Keyword.Builder(keywordText);
                    _keywordBuilderDictionary.Add(keywordText, keywordBuilder);
                }
                keywordBuilder.Add(searchItemId, keywordData.ScoreFactor, keywordData.Visible);
                return keywordBuilder;
            }

            protected Keyword[] FromSearchItemsCore(IServerConfiguration serverConfiguration, IEnumerable<ISearchKeywordProvider> keywordProviders, IEnumerable<object> searchItems)
            {
                // An item's id is its zero-based position in searchItems; it advances once per
                // item even when the providers give no keywords for it.
                int currentId = 0;
                using (var searchItemEnumerator = searchItems.GetEnumerator())
                {
                    while (searchItemEnumerator.MoveNext())
                    {
                        object item = searchItemEnumerator.Current;
                        keywordProviders.SelectMany(kp => kp.GenerateKeywords(serverConfiguration, item)).ForEach(keyword => AddOrUpdate(keyword, currentId));
                        currentId++;
                    }
                }
                // Keywords come out with the highest score first and ties ordered by text.
                return _keywordBuilderDictionary.Select(kv => kv.Value.ToKeyword()).OrderByDescending(keyword => keyword.Score).ThenBy(keyword => keyword.Text).ToArray();
            }

        private class StringEqualityComparerNoCase : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null)
                {
                    return false;
                }
                return x.Equals(y, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Hashes the upper-invariant form so that strings differing only in case land in the
            /// same bucket, as Equals requires.
            /// </summary>
            public int GetHashCode(string @string)
            {
                if (@string == null)
                {
                    return 0;
                }

                return @string.ToUpperInvariant().GetHashCode();
            }
        }
    }
}
