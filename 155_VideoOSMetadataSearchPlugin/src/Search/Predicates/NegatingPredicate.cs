/*
 * Inverts a wrapped predicate, matching exactly the frame objects it rejects.
 */
using System;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
	class NegatingPredicate : ISearchPredicate
    {
        private readonly ISearchPredicate _predicate;

        public NegatingPredicate(ISearchPredicate predicate)
        {
            // A null predicate throws here, at construction, not later at match time.
            _predicate = predicate ?? throw new ArgumentNullException(nameof(predicate));
        }

        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            return !_predicate.IsMatch(frameObject);
        }
    }
}
