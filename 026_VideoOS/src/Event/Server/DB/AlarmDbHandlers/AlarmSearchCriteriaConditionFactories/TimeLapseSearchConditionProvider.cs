/*
 * Builds an inclusive range on the timestamp column from the first value as the start and the last
 * value as the end, and ignores any values in between. Both are parsed with the invariant culture
 * and written as yyyy-MM-ddTHH:mm:ss.fff. With a single value the start and end are the same
 * instant, and with no values First throws.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories
{
    internal class TimeLapseSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        private const string SqlDateFormat = "yyyy-MM-ddTHH:mm:ss.fff";

        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            var startTimestamp = DateTime.Parse(alarmSearchCriteria.Values.First().ToString(), CultureInfo.InvariantCulture);
            var endTimestamp = DateTime.Parse(alarmSearchCriteria.Values.Last().ToString(), CultureInfo.InvariantCulture);
            var field = CentralAlarmTableName + GetDbColumnName(alarmSearchCriteria);

            return field + " >= '" + startTimestamp.ToString(SqlDateFormat, CultureInfo.InvariantCulture)
                + "' AND " + field + " <= '" + endTimestamp.ToString(SqlDateFormat, CultureInfo.InvariantCulture) + "'";
        }
    }
}
