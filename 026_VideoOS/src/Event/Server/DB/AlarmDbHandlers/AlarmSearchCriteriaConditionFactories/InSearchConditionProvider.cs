/*
 * Builds a single "column IN ('a','b')" test over all values. An empty value list returns an empty
 * string instead of an IN test.
 */
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories
{
    internal class InSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            if (!alarmSearchCriteria.Values.Any())
                return string.Empty;

            return CentralAlarmTableName + GetDbColumnName(alarmSearchCriteria) +
                " IN ('" + string.Join("','", alarmSearchCriteria.Values.Select(EscapeSqlValue)) + "')";
        }
    }
}
