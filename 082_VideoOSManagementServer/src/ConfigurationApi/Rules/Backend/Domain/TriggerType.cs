/*
 * Kinds of rule trigger; None holds 0, the enum's default value.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
    public enum TriggerType
    {
        None,
        TimeInterval,
        Event,
        RecurringTime,
        Timer
    }
}
