/*
 * Command that asks for a new subscription built from a list of filters, each with a modifier and
 * three string lists: resource types, source ids and event types. IsValid checks each list with
 * helpers that share one wildcard rule. A list holding exactly the single entry * matches
 * everything. A null or empty list is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class AddSubscription : CommandBase
    {
        public const string Wildcard = "*";

        public List<SubscriptionFilter> Filters { get; set; }

        /// <summary>
        /// Needs at least one include filter, and every filter must be include or exclude.
        /// </summary>
        public override bool IsValid()
        {
            if (Filters == null || Filters.Count == 0) return false;
            if (Filters.Any(x => x.Modifier == Modifier.Include))
            {
                // A modifier of another value than the two is refused here, not in the mapper.
                if (Filters.All(x => x.Modifier == Modifier.Include || x.Modifier == Modifier.Exclude))
                {
                    if (Filters.All(x => IsValidStringSpecifier(x.ResourceTypes)))
                    {
                        if (Filters.All(x => IsValidGuidSpecifier(x.SourceIds)))
                        {
                            return Filters.All(x => IsValidGuidSpecifier(x.EventTypes));
                        }
                    }
                }
            }

            return false;
        }

        private static bool IsValidStringSpecifier(IEnumerable<string> specifier)
        {
            if (specifier == null) return false;
            if (IsValidWildCard(specifier)) return true;

            // Mixing * with other entries is refused. For example, ["*", "x"] has two entries, so
            // it is not a wildcard and fails here.
            if (specifier.Any(x => x == Wildcard)) return false;

            if (specifier.Any())
            {
                // Only emptiness is checked; the names are not resolved to resource types at this
                // point.
                return specifier.All(x => !string.IsNullOrEmpty(x));
            }

            return false;
        }

        private static bool IsValidGuidSpecifier(IEnumerable<string> specifier)
        {
            if (specifier == null) return false;
            if (IsValidWildCard(specifier)) return true;

            if (specifier.Any())
            {
                // No separate * check is needed, because * does not parse as a Guid, so a list
                // that mixes it with Guids fails.
                return specifier.All(x => Guid.TryParse(x, out _));
            }

            return false;
        }

        private static bool IsValidWildCard(IEnumerable<string> specifier)
        {
            return specifier.Count() == 1 && specifier.First() == Wildcard;
        }
    }
}
