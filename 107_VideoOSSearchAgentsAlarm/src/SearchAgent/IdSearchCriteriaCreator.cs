/*
 * Turns the ID filter text into an event-id criterion and rejects non-integer text with a
 * FilterException that names the ID attribute.
 */
using System;
using VideoOS.Common.SearchAgents;
using VideoOS.Common.SearchAgents.SearchExceptions;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.Alarm.Properties;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    internal class IdSearchCriteriaCreator : IAlarmSearchCriteriaCreator
    {
        public AlarmSearchCriteria Get(FilterValueBase filterValue)
        {
            // Any filter value other than a StringFilterValue throws InvalidCastException.
            var idFilterValue = filterValue as StringFilterValue ?? throw new InvalidCastException();
            // Null or empty text skips the check and is passed on as the value. "42" passes, and
            // "4a" throws.
            if (!string.IsNullOrEmpty(idFilterValue.Text))
            {
                if (!int.TryParse(idFilterValue.Text, out var _))
                    throw new FilterException(Strings.IDSearchAttributeName, idFilterValue.Text);
            }

            return new AlarmSearchCriteria
            {
                Criteria = Target.EventId.ToString(),
                Values = new object[] { idFilterValue.Text }
            };
        }
    }
}
