/*
 * Builds a condition string from alarm search criteria for an alarm query.
 */
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories
{
    internal interface ISearchConditionProvider
    {
        string Get(AlarmSearchCriteria alarmSearchCriteria);
    }
}
