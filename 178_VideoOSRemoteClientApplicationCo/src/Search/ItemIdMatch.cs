/*
 * Pairs an item id with the keywords that matched it; the constructors differ only in how they
 * build the keyword list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    [DebuggerDisplay("{DebuggerDisplay}")]
    internal struct ItemIdMatch
    {
        /// <summary>
        /// Id -1 is the no-match marker that CompactOrdered starts from.
        /// </summary>
        public static ItemIdMatch Empty = new ItemIdMatch(-1);
        private readonly int _itemId;
        private readonly Keyword[] _keywords;

        public ItemIdMatch(int itemId, Keyword keyword)
        {
            _itemId = itemId;
            _keywords = new Keyword[] { keyword };

        }

        public ItemIdMatch(int itemId, IEnumerable<Keyword> keywords)
        {
            _itemId = itemId;
            _keywords = keywords.Distinct().ToArray();
        }

        /// <summary>
        /// Merged lists are ordered by score, highest first, then by upper-case text. Distinct
        /// falls back to reference equality because Keyword does not override Equals, so it only
        /// drops the same Keyword instance appearing twice.
        /// </summary>
        public ItemIdMatch(int itemId, IEnumerable<Keyword> keywords1, IEnumerable<Keyword> keywords2)
        {
            _itemId = itemId;
            _keywords = keywords1.Concat(keywords2)
                                           .OrderByDescending(kw => kw.Score)
                                           .ThenBy(kw => kw.UpperCaseText)
                                           .Distinct()
                                           .ToArray();
        }

        public ItemIdMatch(int itemId)
        : this(itemId, new Keyword[] { })
        {
        }

        public int ItemId => _itemId;

        public IEnumerable<Keyword> Keywords => _keywords;

        private string DebuggerDisplay => String.Format(CultureInfo.InvariantCulture, "{0} - {1}", ItemId, String.Join("; ", Keywords));
    }
}
