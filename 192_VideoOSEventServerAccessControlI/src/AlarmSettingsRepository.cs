/*
 * Resolves alarm priorities, states and closing reasons by fetching the full list from the alarms
 * REST client and picking the first entry whose level or code matches. Each method returns null
 * when nothing matches, and nothing is cached, so every call makes a fresh request.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using AlarmPriority = VideoOS.EventServer.Alarms.Domain.Configuration.AlarmPriority;
using AlarmState = VideoOS.EventServer.Alarms.Domain.Configuration.AlarmState;

namespace VideoOS.EventServer.AccessControl.Infrastructure.Repository
{
    public class AlarmSettingsRepository : IAlarmSettingsRepository
    {
        private readonly IClient _client;

        public AlarmSettingsRepository(IClient client)
        {
            _client = client;
        }

        /// <inheritdoc cref="IAlarmSettingsRepository.GetAlarmPriorityAsync(ushort)"/>
        public async Task<AlarmPriority> GetAlarmPriorityAsync(ushort priority)
        {
            // Matching is on the numeric Level. If two priorities share a level, the first one in
            // the returned list wins.
            var priorityFromBackend = (await _client.AlarmPriorities_GetAsync()).Array
                .FirstOrDefault(x => x.Level == priority);

            // Maps Level to Number and keeps the backend name and id.
            return priorityFromBackend == null ? null : new AlarmPriority
            {
                Number = priorityFromBackend.Level,
                Name = priorityFromBackend.Name,
                Id = priorityFromBackend.Id,
            };
        }

        /// <inheritdoc cref="IAlarmSettingsRepository.GetAlarmStateAsync(int)"/>
        public async Task<AlarmState> GetAlarmStateAsync(int stateLevel)
        {
            var stateFromBackend = (await _client.AlarmStates_GetAsync()).Array
                .FirstOrDefault(x => x.Level == stateLevel);

            return stateFromBackend == null ? null : new AlarmState(stateFromBackend.Level, stateFromBackend.Name, stateFromBackend.Id);
        }

        /// <inheritdoc cref="IAlarmSettingsRepository.GetReasonAsync(string)"/>
        public async Task<AlarmReason> GetReasonAsync(string reasonCode)
        {
            // Reason codes are compared ordinally, so the match is case-sensitive and "abc" will
            // not find "ABC".
            var reasonFromBackend = (await _client.AlarmCloseReasons_GetAsync().ConfigureAwait(false)).Data.ReasonsDetailed
                .FirstOrDefault(r => StringComparer.Ordinal.Equals(reasonCode, r.Code));
            
            return reasonFromBackend == null ? null : new AlarmReason(reasonFromBackend.Code, reasonFromBackend.Data, reasonFromBackend.Comment);
        }
    }
}
