/*
 * Kinds of rule condition; None is 0, the default of any unset ConditionType field.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
    public enum ConditionType
    {
        None,
        WithinTimeProfile,
        Always,
        OutsideTimeProfile,
        TimeBetween,
        DaysOfWeek,
        WithinWindow,
        FailoverActive,
        FailoverInactive
    }
}
