/*
 * Holds the ids a subscription rule matches on. An empty set counts as a wildcard, the
 * parameterless constructor builds that wildcard, and a null set is rejected.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Specifier<T>
    {
        public Specifier()
        {
            Ids = Enumerable.Empty<T>();
        }

        public Specifier(IEnumerable<T> value)
        {
            Ids = value ?? throw new ArgumentNullException(nameof(value));
        }

        public IEnumerable<T> Ids { get; }

        public bool Wildcard => !Ids.Any();
    }
}
