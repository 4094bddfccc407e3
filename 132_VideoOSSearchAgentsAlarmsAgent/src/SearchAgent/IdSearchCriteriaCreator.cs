/*
 * Turns the ID filter's text into an alarm search criterion on the local ID, rejecting text that
 * is not a whole number.
 */
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.AlarmsAgent.Properties;
using VideoOS.SearchAgents.SearchExceptions;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    internal class IdSearchCriteriaCreator : IAlarmSearchCriteriaCreator
    {
        public AlarmSearchCriteria Get(FilterValueBase filterValue)
        {
            if (!(filterValue is StringFilterValue stringFilterValue))
            {
                // Only a StringFilterValue is accepted; any other filter value type throws.
                throw new System.InvalidCastException();
            }

            // Empty or null text passes through unchanged; "12" passes, and "12a" or "99999999999"
            // (beyond int range) raises FilterException naming the ID attribute and the text.
            if (!string.IsNullOrEmpty(stringFilterValue.Text) && !int.TryParse(stringFilterValue.Text, out _))
            {
                throw new FilterException(Strings.IDSearchAttributeName, stringFilterValue.Text);
            }

            return new AlarmSearchCriteria
            {
                Criteria = Target.LocalId.ToString(),
                Values = new string[] {stringFilterValue.Text}
            };
        }
    }
}
