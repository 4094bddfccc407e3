/*
 * Pairs a property name with the match elements to test it against. A null matches array leaves
 * the list empty instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.SearchProviders.MetadataProvider.Matches;

namespace VideoOS.SearchProviders.MetadataProvider
{
    [ExcludeFromCodeCoverage]
    class MetadataQuery
    {
        public String PropertyName { get; }
        public List<IMatch> MatchElements { get; } = new List<IMatch>();

        public MetadataQuery(String propertyName, params IMatch[] matches)
        {
            PropertyName = propertyName;
            if (matches != null)
            {
                MatchElements.AddRange(matches);
            }
        }
    }
}
