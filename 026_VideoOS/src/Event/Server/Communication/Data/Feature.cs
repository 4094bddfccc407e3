/*
 * Lists the optional product areas that can be switched on or off.
 */
namespace VideoOS.Event.Server.Communication.Data
{
    public enum Feature
    {
        AlarmSystem,
        AlarmPlugIn,
        Map,
        AccessControl,
        Transact,
        XpcoRuleEngine
    }
}
