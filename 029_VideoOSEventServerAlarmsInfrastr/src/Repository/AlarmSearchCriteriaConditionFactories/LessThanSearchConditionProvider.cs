/*
 * Builds an upper-bound condition: each value v becomes column <= 'v', and the parts are joined
 * with AND. An empty value list yields an empty string.
 */
using System.Linq;
using VideoOS.EventServer.Alarms.Domain;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories
{
    internal sealed class LessThanSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            var filters = GetSafeValues(alarmSearchCriteria).Select(value => GetDbColumnName(alarmSearchCriteria) + " <= '" + value + "'");

            return string.Join(" AND ", filters);
        }
    }
}
