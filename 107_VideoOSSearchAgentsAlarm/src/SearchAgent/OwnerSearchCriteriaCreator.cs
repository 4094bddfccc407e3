/*
 * Wraps the owner filter text as an owner-id criterion, without validation, so empty text is
 * passed on as it is; any value that is not a StringFilterValue throws InvalidCastException.
 */
using System;
using VideoOS.Common.SearchAgents;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    internal class OwnerSearchCriteriaCreator : IAlarmSearchCriteriaCreator
    {
        public AlarmSearchCriteria Get(FilterValueBase filterValue)
        {
            var idFilterValue = filterValue as StringFilterValue ?? throw new InvalidCastException();

            return new AlarmSearchCriteria
            {
                Criteria = Target.OwnerId.ToString(),
                Values = new object[] { idFilterValue.Text }
            };
        }
    }
}
