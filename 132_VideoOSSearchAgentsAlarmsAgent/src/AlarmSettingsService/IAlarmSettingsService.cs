using System;
using VideoOS.Platform;

namespace VideoOS.SearchAgents.AlarmsAgent.AlarmSettingsService
{
    /// <summary>
    /// Disposing releases the connections the service owns, so callers should dispose it once they
    /// have the settings they need.
    /// </summary>
    public interface IAlarmSettingsService : IDisposable
    {
        /// <summary>
        /// Gets the alarm settings from a provided server id.
        /// </summary>
        /// <param name="serverId"></param>
        /// <returns>The <see cref="AlarmSettings"/>.</returns>
        AlarmSettings GetAlarmSettings(ServerId serverId);
    }
}
