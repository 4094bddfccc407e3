using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
    /// <summary>
    /// Predicate that only succeedes if any of its child predicates succeeds.
    /// </summary>
    class CompositeUnionSearchPredicate : ISearchPredicate, IEquatable<CompositeUnionSearchPredicate>
    {
        /// <summary>
        /// Enumerated again on every IsMatch call, so a lazy sequence passed in is re-evaluated
        /// each time; pass a materialised collection.
        /// </summary>
        readonly IEnumerable<ISearchPredicate> _predicates;

        /// <summary>
        /// Creates a composite predicate that consists of the following child predicates.
        /// </summary>
        /// <param name="predicates">Child predicates for this predicate.</param>
        /// <exception cref="ArgumentNullException">The array is null.</exception>
        public CompositeUnionSearchPredicate(params ISearchPredicate[] predicates)
        {
            _predicates = predicates ?? throw new ArgumentNullException(nameof(predicates));
        }

        /// <summary>
        /// Creates a composite predicate that consists of the following child predicates.
        /// </summary>
        /// <param name="predicates">Child predicates for this predicate.</param>
        /// <exception cref="ArgumentNullException">The collection is null.</exception>
        public CompositeUnionSearchPredicate(IEnumerable<ISearchPredicate> predicates)
        {
            _predicates = predicates ?? throw new ArgumentNullException(nameof(predicates));
        }

        /// <inheritdoc />
        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            // Stops at the first child that matches; with no children this is always false.
            return _predicates.Any(p => p.IsMatch(frameObject));
        }

        /// <summary>
        /// Equality is order-sensitive and uses each child's own Equals, so the same children in
        /// another order compare unequal.
        /// </summary>
        bool IEquatable<CompositeUnionSearchPredicate>.Equals(CompositeUnionSearchPredicate other)
        {
            return other != null && _predicates.SequenceEqual(other._predicates);
        }
    }
}
