/*
 * Builds a substring match: each value v becomes column LIKE '%v%', joined with OR, so one
 * matching value is enough. No values give an empty string.
 */
using System.Linq;
using VideoOS.EventServer.Alarms.Domain;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories
{
    internal sealed class LikeSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            var filters = GetSafeValues(alarmSearchCriteria).Select(value => GetDbColumnName(alarmSearchCriteria) + " LIKE '%" + value + "%'");
            return string.Join(" OR ", filters);
        }
    }
}
