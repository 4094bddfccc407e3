/*
 * Two helpers for sequences of id matches that are sorted by ItemId, used to combine the keyword
 * hits for each item.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// Folds runs of equal ids into one match with their keywords combined, so the input must
        /// be sorted for duplicates to be adjacent; (3,a),(3,b),(5,c) becomes (3,a+b),(5,c). The id
        /// of -1 from Empty marks that nothing is pending yet, and ids below 0 are never emitted.
        /// </summary>
        public static IEnumerable<ItemIdMatch> CompactOrdered(this IEnumerable<ItemIdMatch> @this)
        {
            ItemIdMatch lastMatch = ItemIdMatch.Empty;
            foreach (var nextMatch in @this)
            {
                if (nextMatch.ItemId != lastMatch.ItemId)
                {
                    if (lastMatch.ItemId >= 0) yield return lastMatch;
                    lastMatch = nextMatch;
                }
                else
                {
                    lastMatch = new ItemIdMatch(lastMatch.ItemId, lastMatch.Keywords, nextMatch.Keywords);
                }
            }
            if (lastMatch.ItemId >= 0) yield return lastMatch;
        }

        /// <summary>
        /// Merge-joins two id-sorted sequences by stepping whichever side has the smaller id, and
        /// yields only ids present in both, with both keyword lists merged; ids 1,4,7 against 4,5,7
        /// yield 4 and 7.
        /// </summary>
        public static IEnumerable<ItemIdMatch> IntersectOrdered(this IEnumerable<ItemIdMatch> @this, IEnumerable<ItemIdMatch> other)
        {
            using (var enumThis = @this.GetEnumerator())
            {
                using (var enumOther = other.GetEnumerator())
                {
                    var thisHasValue = enumThis.MoveNext();
                    var otherHasValue = enumOther.MoveNext();

                    while(thisHasValue && otherHasValue)
                    {
                        switch (Math.Sign(enumThis.Current.ItemId.CompareTo(enumOther.Current.ItemId)))
                        {
                            case -1:
                                thisHasValue = enumThis.MoveNext();
                                break;
                            case 0:
                                yield return new ItemIdMatch(enumThis.Current.ItemId, enumThis.Current.Keywords, enumOther.Current.Keywords);
                                thisHasValue = enumThis.MoveNext();
                                otherHasValue = enumOther.MoveNext();
                                break;
                            case 1:
                                otherHasValue = enumOther.MoveNext();
                                break;
                        }
                    }
                }
            }
        }
    }
}
