/*
 * Pairs an item kind Guid with an optional collection of sub-filter Guids; ActionElementData
 * passes null for the collection.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Events.Domain.RuleItems
{
    public class SubFilterKind
    {
        public SubFilterKind(Guid kind, ICollection<Guid> subFilter)
        {
            Kind = kind;
            SubFilter = subFilter;
        }

        public Guid Kind { get; private set; }

        public ICollection<Guid> SubFilter { get; private set; }
    }
}
