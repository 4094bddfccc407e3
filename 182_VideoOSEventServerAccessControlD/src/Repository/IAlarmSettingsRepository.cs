/*
 * Declares asynchronous lookups of the configured alarm priority, state and reason, keyed by
 * priority number, state level and reason code.
 */
using System.Threading.Tasks;

using VideoOS.EventServer.Alarms.Domain.Configuration;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    public interface IAlarmSettingsRepository
    {
        Task<AlarmPriority> GetAlarmPriorityAsync(ushort priority);

        Task<AlarmState> GetAlarmStateAsync(int stateLevel);

        Task<AlarmReason> GetReasonAsync(string reasonCode);
    }
}
