/*
 * Recurrence kinds; None is 0, the default of an unset FrequencyType.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
    public enum FrequencyType
    {
        None,
        Daily,
        Weekly,
        Monthly,
        MonthlyRelative
    }
}
