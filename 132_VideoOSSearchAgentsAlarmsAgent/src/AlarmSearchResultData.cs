/*
 * Turns one alarm into a search result whose display properties are built from its string fields.
 * The alarm identifier goes to the base result. GetPropertiesAsync reads the fields at the moment
 * it is called, so they must be set before the properties are requested; a field that is still
 * null is passed on as null.
 */
namespace VideoOS.SearchAgents.AlarmsAgent
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using VideoOS.Platform;
    using VideoOS.Platform.Search.Results;
    using VideoOS.SearchAgents.AlarmsAgent.Properties;

    public class AlarmSearchResultData : VideoOS.Platform.Search.SearchResultData
    {
        public string Priority { get; set; }

        public string State { get; set; }

        public string Source { get; set; }

        public string Owner { get; set; }

        public string ServerName { get; set; }

        public int LocalIdentifier { get; set; }

        public AlarmSearchResultData(Guid alarmIdentifier)
            : base(alarmIdentifier)
        {
            // Results start with an empty set of related items rather than null, so callers can
            // enumerate it before anything is assigned.
            RelatedItems = Enumerable.Empty<Item>();
        }

        protected override Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
        {
            // Returns an already completed task with six properties in a fixed order;
            // LocalIdentifier is the only non-string field and is turned into text here.
            return Task.FromResult<ICollection<ResultProperty>>(new List<ResultProperty>()
            {
                new ResultProperty(Strings.PrioritiesSearchAttributeName, Priority),
                new ResultProperty(Strings.StateSearchAttributeName, State),
                new ResultProperty(Strings.SourceSearchAttributeName, Source),
                new ResultProperty(Strings.IDSearchAttributeName, LocalIdentifier.ToString()),
                new ResultProperty(Strings.OwnerSearchAttributeName, Owner),
                new ResultProperty(Strings.ServersSearchAttributeName, ServerName)

            });
        }
    }
}
