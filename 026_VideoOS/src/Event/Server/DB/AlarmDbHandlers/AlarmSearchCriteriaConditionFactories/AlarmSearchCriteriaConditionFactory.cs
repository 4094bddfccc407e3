/*
 * Turns one alarm search criterion into a parenthesised SQL condition by choosing a provider from
 * the criterion's name. Criteria names that have no provider yield an empty string. Several
 * targets share one provider instance, and priority and state each get a name-and-number provider
 * built with their own name and number fields.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories
{
    internal class AlarmSearchCriteriaConditionFactory
    {
        readonly Dictionary<Target, ISearchConditionProvider> _providers;

        public AlarmSearchCriteriaConditionFactory()
        {
            var inSearchConditionProvider = new InSearchConditionProvider();
            var likeSearchConditionProvider = new LikeSearchConditionProvider();
            var timeLapseSearchConditionProvider = new TimeLapseSearchConditionProvider();
            var namePrioritySearchConditionProvider = new NameAndNumberSearchConditionProvider("PriorityName", "Priority");
            var nameStateSearchConditionProvider = new NameAndNumberSearchConditionProvider("StateName", "State");

			_providers = new Dictionary<Target, ISearchConditionProvider>
            {
                { Target.LocalId, inSearchConditionProvider},
                { Target.ObjectId, inSearchConditionProvider},
                { Target.CameraId, inSearchConditionProvider},
                { Target.Message, likeSearchConditionProvider},
                { Target.AssignedTo, likeSearchConditionProvider},
                { Target.Timestamp, timeLapseSearchConditionProvider},
                { Target.PriorityName, namePrioritySearchConditionProvider},
                { Target.StateName, nameStateSearchConditionProvider},
                { Target.SourceName, likeSearchConditionProvider}
            };
        }

        public string GetCondition(AlarmSearchCriteria alarmSearchCriteria)
        {
            // The match is on the exact, case-sensitive enum name. For example, "Message" selects
            // the LIKE provider, while "message" finds nothing.
            var providerKeyValuePair =
                _providers.FirstOrDefault(x => x.Key.ToString().Equals(alarmSearchCriteria.Criteria));

            // When no key matches, FirstOrDefault returns a default pair whose Value is null. No
            // real entry equals that pair, because every real entry has a provider.
            if (providerKeyValuePair.Equals(default(KeyValuePair<Target, ISearchConditionProvider>)))
                return string.Empty;

            // A provider result such as "A OR B" becomes "(A OR B)", so it can be combined with
            // other conditions.
            return "(" + providerKeyValuePair.Value.Get(alarmSearchCriteria) + ")";
        }
    }
}
