/*
 * Builds alarm search criteria that match alarms by source. The single value is the free text the
 * user entered.
 */
using System;
using System.Globalization;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    internal class SourceSearchCriteriaCreator : IAlarmSearchCriteriaCreator
    {     
        public AlarmSearchCriteria Get(FilterValueBase filterValue)
        {
            var stringFilterValue = filterValue as StringFilterValue;
            // Any other filter type, including null, is rejected with InvalidCastException.
            if (stringFilterValue == null)
            {
                throw new InvalidCastException();
            }

            return new AlarmSearchCriteria
            {
                Criteria = Target.Source.ToString(CultureInfo.InvariantCulture),
                Values = new string[] { stringFilterValue.Text }
            };
        }
    }
}
