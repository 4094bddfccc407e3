/*
 * Wraps each value in % for a substring match and joins the tests with OR, so a match on any one
 * value is enough. For example, "abc" gives LIKE '%abc%'.
 */
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories
{
    internal class LikeSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            var conditions = alarmSearchCriteria.Values.Select(value =>
                $"{CentralAlarmTableName}{GetDbColumnName(alarmSearchCriteria)} LIKE '%{EscapeSqlValue(value)}%'");

            return string.Join(" OR ", conditions);
        }
    }
}
