/*
 * Base class for the condition providers. It maps a criterion name to its database column and
 * doubles single quotes in values so each value stays inside one quoted SQL literal, for example
 * O'Neil becomes O''Neil.
 */
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories
{
    internal class ConditionProvider
    {
        protected const string CentralAlarmTableName = "Central.Alarms.";
        protected const string FullQualifiedIdentifierAlarmTableName = "fqid.";

        protected string GetDbColumnName(AlarmSearchCriteria alarmSearchCriteria)
        {
            var dbField = AlarmWithRelatedHardwareDataFieldManager.Instance
                .GetDbField((Target)System.Enum.Parse(typeof(Target), alarmSearchCriteria.Criteria));

            return dbField.DbColumnName ?? "";
        }

        protected static string EscapeSqlValue(object value)
        {
            return value?.ToString().Replace("'", "''");
        }
    }
}
