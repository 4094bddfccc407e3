using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
    /// <summary>
    /// Matches an object by class name, or, when the object has no Class property, by the presence
    /// of any related property.
    /// </summary>
    internal class CategorySearchPredicate : ISearchPredicate
    {
        private readonly IEnumerable<string> _classCandidates;
        private readonly IEnumerable<string> _relatedProperties;

        public CategorySearchPredicate(IEnumerable<string> classCandidate, IEnumerable<string> relatedProperties)
        {
            _classCandidates = classCandidate ?? throw new ArgumentNullException(nameof(classCandidate));
            _relatedProperties = relatedProperties ?? throw new ArgumentNullException(nameof(relatedProperties));
        }

        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            // The predicate tree is rebuilt on every call.
            return GetPredicate().IsMatch(frameObject);
        }

        /// <summary>
        /// The logic here is that for each class candidate, we check whether the object's class matches the candidate.
        /// Then we check if the object has any of the related properties.
        /// If either of these conditions are met, we consider the object to be a match.
        /// </summary>
        private ISearchPredicate GetPredicate()
        {
            var classCandidatePredicate = GetClassCandidatePredicate();
            var relatedPropertiesPredicate = GetRelatedPropertiesPredicate();
            
            return new CompositeUnionSearchPredicate(new []{classCandidatePredicate, relatedPropertiesPredicate});
        }

        private ISearchPredicate GetClassCandidatePredicate()
        {
            var classCandidatePredicates = new List<ISearchPredicate>();
            foreach (var classCandidate in _classCandidates)
            {
                classCandidatePredicates.Add(new FullMatchSearchPredicate("Class", classCandidate));
            }
            // With no candidates this union is empty; how an empty union evaluates depends on
            // CompositeUnionSearchPredicate.
            return new CompositeUnionSearchPredicate(classCandidatePredicates);
        }

        private ISearchPredicate GetRelatedPropertiesPredicate()
        {       
            var relatedPropertyPredicates = new List<ISearchPredicate>();
            foreach (var relatedProperty in _relatedProperties)
            {
                relatedPropertyPredicates.Add(new PropertyExistsPredicate(relatedProperty));
            }
            var relatedPropertiesPredicate = new CompositeUnionSearchPredicate(relatedPropertyPredicates);
            
            if (_classCandidates.Count() == 0)
            {
                // if no class candidates are specified then the only the "custom properties" predicate is used
                return relatedPropertiesPredicate;
            }
            
            // if object has "Class" then it is only the "Class" predicate that should be used as well
            var classNegation = new NegatingPredicate(new PropertyExistsPredicate("Class"));
            return new CompositeIntersectSearchPredicate(relatedPropertiesPredicate, classNegation);
        }
        
        public override bool Equals(object obj)
        {
            if (obj is CategorySearchPredicate other)
            {
                // Equality depends on order: the same values in a different order are not equal.
                return _classCandidates.SequenceEqual(other._classCandidates) && _relatedProperties.SequenceEqual(other._relatedProperties);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The hash combines the sequence elements in order, matching the order-dependent Equals.
            unchecked
            {
                int hash = 157917740;
                foreach (var classCandidate in _classCandidates)
                    hash = hash * -1521134295 + (classCandidate?.GetHashCode() ?? 0);
                hash = hash * -1521134295;
                foreach (var relatedProperty in _relatedProperties)
                    hash = hash * -1521134295 + (relatedProperty?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
