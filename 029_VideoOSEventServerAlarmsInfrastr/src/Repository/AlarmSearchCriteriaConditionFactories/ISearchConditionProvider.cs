/*
 * Produces a condition string for a given AlarmSearchCriteria; visible only inside this assembly.
 */
using VideoOS.EventServer.Alarms.Domain;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories
{
    internal interface ISearchConditionProvider 
    {
        string Get(AlarmSearchCriteria alarmSearchCriteria);
    }
}
