/*
 * Builds an IN condition over the criterion's column and wraps it in parentheses itself. With no
 * values it becomes column IN (''), which matches only empty strings.
 */
using System.Linq;
using VideoOS.EventServer.Alarms.Domain;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories
{
    internal sealed class SourceNameSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            string[] values = GetSafeValues(alarmSearchCriteria);
            return "(" + GetDbColumnName(alarmSearchCriteria) + " IN ('" + string.Join("','", values) + "'))";
        }
    }
}
