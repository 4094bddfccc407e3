/*
 * Matches the values against the same column in both the Central.Alarms table and the fqid table.
 * It joins the two IN lists with OR and wraps them in parentheses, so an alarm whose source
 * appears in either table qualifies.
 */
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories
{
    internal class SourceNameSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            return "(" + CentralAlarmTableName + GetDbColumnName(alarmSearchCriteria) +
                " IN ('" + string.Join("','", alarmSearchCriteria.Values.Select(EscapeSqlValue))
                + "') OR " + FullQualifiedIdentifierAlarmTableName + GetDbColumnName(alarmSearchCriteria) +
                " IN ('" + string.Join("','", alarmSearchCriteria.Values.Select(EscapeSqlValue)) + "'))";
        }
    }
}
