using VideoOS.EventServer.Alarms.Domain;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories
{
    internal sealed class InSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            string[] values = GetSafeValues(alarmSearchCriteria);
            // With no values the condition is empty, and the search leaves it out.
            if (values.Length == 0)
            {
                return string.Empty;
            }

            // For example, values a and b give "Col IN ('a','b')".
            return GetDbColumnName(alarmSearchCriteria) + " IN ('" + string.Join("','", values) + "')";
        }
    }
}
