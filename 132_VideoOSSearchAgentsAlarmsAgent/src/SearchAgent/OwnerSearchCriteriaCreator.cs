/*
 * Turns the owner filter's text into an alarm search criterion on the assigned-to field, passing
 * the text as typed.
 */
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    internal class OwnerSearchCriteriaCreator : IAlarmSearchCriteriaCreator
    {
        public AlarmSearchCriteria Get(FilterValueBase filterValue)
        {
            // Only a StringFilterValue is accepted; any other type throws InvalidCastException.
            if (!(filterValue is StringFilterValue stringFilterValue))
            {
                throw new System.InvalidCastException();
            }

            return new AlarmSearchCriteria
            {
                Criteria = Target.AssignedTo.ToString(),
                Values = new string[] {stringFilterValue.Text}
            };
        }
    }
}
