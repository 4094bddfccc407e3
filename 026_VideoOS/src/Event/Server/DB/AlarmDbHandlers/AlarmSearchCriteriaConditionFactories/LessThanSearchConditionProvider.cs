/*
 * Builds "column <= 'value'" for each value and joins the parts with AND, so every upper bound
 * must hold. Two values give two tests, and no values give an empty string.
 */
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories
{
    internal class LessThanSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            var conditions = alarmSearchCriteria.Values.Select(value =>
                $"{CentralAlarmTableName}{GetDbColumnName(alarmSearchCriteria)} <= '{EscapeSqlValue(value)}'");

            return string.Join(" AND ", conditions);
        }
    }
}
