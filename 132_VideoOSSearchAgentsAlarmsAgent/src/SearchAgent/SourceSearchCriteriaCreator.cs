/*
 * Turns the source filter's text into an alarm search criterion on the source name, passing the
 * text as typed.
 */
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    internal class SourceSearchCriteriaCreator : IAlarmSearchCriteriaCreator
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
                Criteria = Target.SourceName.ToString(),
                Values = new string[] {stringFilterValue.Text}
            };
        }
    }
}
