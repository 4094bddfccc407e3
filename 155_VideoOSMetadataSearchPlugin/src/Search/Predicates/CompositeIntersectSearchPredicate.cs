/*
 * Logical AND of child predicates that stops at the first false. An empty list matches every
 * object, since All is true on empty input. The stored enumerable is re-enumerated on each IsMatch
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
    internal class CompositeIntersectSearchPredicate : ISearchPredicate
    {
        private readonly IEnumerable<ISearchPredicate> _predicates;

        public CompositeIntersectSearchPredicate(params ISearchPredicate[] predicates)
        {
            _predicates = predicates ?? throw new ArgumentNullException(nameof(predicates));
        }
        
        public CompositeIntersectSearchPredicate(IEnumerable<ISearchPredicate> predicates)
        {
            _predicates = predicates ?? throw new ArgumentNullException(nameof(predicates));
        }

        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            return _predicates.All(p => p.IsMatch(frameObject));
        }
    }
}
