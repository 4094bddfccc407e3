/*
 * Names six features as enum values, numbered from zero in declared order.
 */
namespace VideoOS.EventServer.AlarmPlugin.Shared.Enums
{
    public enum Feature
    {
        Map,
        ManageAlarms,
        SmartMap,
        Source,
        AlarmManager,
        AlarmBasic
    }
}
