/*
 * Turns one alarm search criterion into a SQL condition fragment. The constructor maps each
 * supported Target to a shared provider: IN lists for state and server targets, and LIKE matches
 * for name, category and source name. It also maps a date range for timestamps and name-and-number
 * pairs for priority and localized state. GetCondition picks the provider by the criterion's name
 * and wraps any non-empty result in parentheses.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Common.Domain.Communication;

using System.Linq;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories
{
    internal sealed class AlarmSearchCriteriaConditionFactory
    {
        private readonly Dictionary<Target, ISearchConditionProvider> _providers;

        public AlarmSearchCriteriaConditionFactory()
        {
            var inSearchConditionProvider = new InSearchConditionProvider();
            var likeSearchConditionProvider = new LikeSearchConditionProvider();
            var timeLapseSearchConditionProvider = new TimeLapseSearchConditionProvider();
            // The two arguments are Target names, which the provider resolves to the name column
            // and the number column.
            var priorityNameAndNumberCriteriaConditionProvider = new NameAndNumberSearchConditionProvider("PriorityName", "Priority");
            var stateNameAndNumberCriteriaConditionProvider = new NameAndNumberSearchConditionProvider("StateName", "State");

            _providers = new Dictionary<Target, ISearchConditionProvider>
            {
                { Target.AlarmState, inSearchConditionProvider },
                { Target.ManagementServer, inSearchConditionProvider },
                { Target.Server, inSearchConditionProvider },

                { Target.Name, likeSearchConditionProvider },
                { Target.Category, likeSearchConditionProvider },

                { Target.Timestamp, timeLapseSearchConditionProvider },
                { Target.AlarmPriority, priorityNameAndNumberCriteriaConditionProvider },
                { Target.AlarmLocalizedState, stateNameAndNumberCriteriaConditionProvider },
                { Target.SourceName, likeSearchConditionProvider }
            };
        }

        public string GetCondition(AlarmSearchCriteria alarmSearchCriteria)
        {
            KeyValuePair<Target, ISearchConditionProvider> searchConditionProvider =
                _providers.FirstOrDefault(x => x.Key.ToString() == alarmSearchCriteria.Criteria);

            // Every stored entry has a non-null provider, so only a failed lookup equals the
            // default pair. An unknown criterion therefore yields an empty condition.
            if (searchConditionProvider.Equals(default(KeyValuePair<Target, ISearchConditionProvider>)))
            {
                return string.Empty;
            }

            // The result is wrapped in parentheses so that OR-joined parts stay grouped when
            // combined. An empty provider result stays empty, so the search leaves it out.
            var condition = searchConditionProvider.Value.Get(alarmSearchCriteria);
            return condition.Length == 0 ? condition : "(" + condition + ")";
        }
    }
}
