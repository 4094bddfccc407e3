/*
 * Matches alarms whose name column and number column both equal a given pair. It produces one
 * parenthesised test per NameNumberPairValue and joins the tests with OR.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories
{
    internal class NameAndNumberSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        private readonly string _nameField;
        private readonly string _numberField;

        public NameAndNumberSearchConditionProvider(string nameField, string numberField)
        {
            _nameField = nameField;
            _numberField = numberField;
        }

        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            // These temporary criteria reuse GetDbColumnName's lookup with the constructor's field
            // names, such as "PriorityName" and "Priority", rather than with the incoming
            // criterion's name.
            var dbColumnNameSearchCriteria = new AlarmSearchCriteria { Criteria = _nameField };
            var dbColumnNameField = CentralAlarmTableName + GetDbColumnName(dbColumnNameSearchCriteria);

            var dbColumnNumberSearchCriteria = new AlarmSearchCriteria { Criteria = _numberField };
            var dbColumnNumberField = CentralAlarmTableName + GetDbColumnName(dbColumnNumberSearchCriteria);

            var conditions = new List<string>();

            // OfType skips values that are not NameNumberPairValue, and when no pair values remain
            // the result is an empty string.
            foreach (var value in alarmSearchCriteria.Values.OfType<NameNumberPairValue>())
            {
                conditions.Add(string.Format(CultureInfo.InvariantCulture,
                    "({0} = '{1}' AND {2}  = '{3}')", dbColumnNameField, EscapeSqlValue(value.Name), dbColumnNumberField, EscapeSqlValue(value.Number)));
            }

            return string.Join(" OR ", conditions);
        }
    }
}
