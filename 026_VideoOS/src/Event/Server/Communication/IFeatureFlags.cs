/*
 * Read-only switches reporting whether alarms, maps, access control, transaction and rules
 * features are enabled; alarm switches cover system, plug-in and combined.
 */
using VideoOS.Event.Server.Communication.Data;

namespace VideoOS.Event.Server.Communication
{
    public interface IFeatureFlags
    {
        bool IsAlarmsSystemFeatureEnabled { get; }
        bool IsAlarmsPluginFeatureEnabled { get; }
        bool IsAlarmsFeatureEnabled { get; }
        bool IsMapsFeatureEnabled { get; }
        bool IsAccessControlFeatureEnabled { get; }
        bool IsTransactFeatureEnabled { get; }
        bool IsRulesFeatureEnabled { get; }
    }
}
