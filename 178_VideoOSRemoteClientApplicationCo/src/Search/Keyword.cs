/*
 * An immutable search keyword made up of its text, whether it is visible, its score and the ids of
 * the items it matches. Keyword.Builder collects these one occurrence at a time, and ToKeyword
 * freezes them into a Keyword.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    [DebuggerDisplay("{Text}")]
    internal class Keyword : IKeyword
    {
        private readonly string _text;
        private readonly string _upperCaseText;
        private readonly double _score;
        private readonly bool _isVisible;
        private readonly int[] _matchingSearchItemIds;

        public Keyword(string text, bool isVisible, double score, IEnumerable<int> matchingSearchItemIds)
        {
            // Double quotes are stripped from the text, and the upper-case form is cached for
            // sorting merged keyword lists.
            _text = text.Replace("\"", string.Empty);
            _upperCaseText = _text.ToUpperInvariant();
            _isVisible = isVisible;
            _score = score;
            // Ids are stored sorted ascending.
            _matchingSearchItemIds = matchingSearchItemIds.OrderBy(id => id).DistinctOrdered().ToArray();
        }

        public string Text => _text;

        public string UpperCaseText => _upperCaseText;

        public double Score => _score;

        public bool IsVisible => _isVisible;
        
        public IEnumerable<int> MatchingSearchItemIds => _matchingSearchItemIds;

        public override string ToString()
        {
            return this.Text;
        }

        public class Builder
        {
            private readonly List<int> _matchingSearchItemIds;

            public Builder(string text)
            {
                Score = 0;
                IsVisible = false;
                Text = text;
                _matchingSearchItemIds = new List<int>();
            }

            public string Text { get; private set; }

            public double Score { get; private set; }

            public bool IsVisible { get; private set; }

            /// <summary>
            /// Each occurrence adds its weight to the score and makes the keyword visible if any
            /// occurrence was visible; weights 1.0 and 0.5 give a score of 1.5. The same item id
            /// can be added more than once and is counted each time.
            /// </summary>
            public void Add(int searchItemId, double scoreWeight, bool isVisible)
            {
                this.Score      += scoreWeight;
                this.IsVisible  |= isVisible;
                _matchingSearchItemIds.Add(searchItemId);
            }

            public IEnumerable<int> MatchingSearchItemIds => _matchingSearchItemIds;

            public override string ToString()
            {
                return this.Text;
            }

            public Keyword ToKeyword()
            {
                return new Keyword(this.Text, this.IsVisible, this.Score, this.MatchingSearchItemIds);
            }
        }
    }
}
