/*
 * Shared helpers for the condition providers. One resolves a criterion's Target name to its
 * database column and turns a null column name into an empty string. The other converts each value
 * to a string with every single quote doubled, so it's becomes it''s inside quoted SQL literals.
 */
using System;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories
{
    internal class ConditionProvider
    {
        protected static string GetDbColumnName(AlarmSearchCriteria alarmSearchCriteria)
        {
            return AlarmWithRelatedHardwareDataFieldManager.Instance.GetDbField((Target)Enum.Parse(typeof(Target), alarmSearchCriteria.Criteria)).DbColumnName ?? "";
        }

        protected static string[] GetSafeValues(AlarmSearchCriteria alarmSearchCriteria)
        {
            return ((object[])alarmSearchCriteria.Values).Select(x => x.ToString().Replace("'", "''")).ToArray();
        }
    }
}
