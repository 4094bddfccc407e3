/*
 * Contract for turning one search filter value into alarm search criteria.
 */
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    internal interface IAlarmSearchCriteriaCreator
    {
        AlarmSearchCriteria Get(FilterValueBase filterVale);
    }
}
