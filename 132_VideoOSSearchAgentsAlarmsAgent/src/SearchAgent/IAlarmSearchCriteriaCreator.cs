using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    /// <summary>
    /// Determines how a provided filter value creates an <see cref="AlarmSearchCriteria"/>.
    /// </summary>
    internal interface IAlarmSearchCriteriaCreator
    {
        /// <summary>
        /// Gets a <see cref="AlarmSearchCriteria"/> from the provided filter value.
        /// </summary>
        /// <param name="filterVale">The filter value base on <see cref="AlarmSearchCriteria"/>.</param>
        /// <returns>The <see cref="AlarmSearchCriteria"/>.</returns>
        AlarmSearchCriteria Get(FilterValueBase filterVale);
    }
}
