/*
 * Lists map kinds; None is zero, so it is the default value.
 */
namespace VideoOS.EventServer.AlarmPlugin.Shared.Enums
{
    public enum MapType
    {
        None,
        Map,
        SmartMap
    }
}
