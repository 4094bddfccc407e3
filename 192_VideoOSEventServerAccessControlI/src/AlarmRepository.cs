/*
 * Reads and updates alarms through the alarms REST client and maps the responses to the AlarmLine
 * and AlarmUpdate domain types. Lookups by id and by source share the same field mapping, updates
 * are sent as one patch call, and history is expanded into one AlarmUpdate per modified field by
 * ToDtoUpdates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Dto;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.AccessControl.Infrastructure.Repository
{
    public class AlarmRepository : IAlarmRepository
    {
        private readonly IClient _client;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        public AlarmRepository(IClient client, IAlarmSettingsRepository alarmSettingsRepository)
        {
            _client = client;
            _alarmSettingsRepository = alarmSettingsRepository;
        }

        /// <inheritdoc cref="IAlarmRepository.GetAlarmByIdAsync(Guid)"/>
        public async Task<AlarmLine> GetAlarmByIdAsync(Guid id)
        {
            // A missing alarm comes back as null Data and is returned as null, not as an
            // exception.
            var alarm = (await _client.Alarms_GetByIdAsync(id)).Data;

            return alarm == null ? null : new AlarmLine
            {
                Id = alarm.Id,
                Message = alarm.Message,
                Priority = (ushort)alarm.Priority?.Level,
                State = (ushort)alarm.State?.Level,
                Timestamp = alarm.Time.Date,
                AssignedTo = alarm.AssignedTo?.DisplayName
            };
        }

        /// <inheritdoc cref="IAlarmRepository.GetAlarmBySourceAsync(Guid)"/>
        public async Task<IEnumerable<AlarmLine>> GetAlarmBySourceAsync(Guid id)
        {
            // The source filter is sent as the query string equals:'<id>'. The returned sequence
            // is mapped lazily, so the mapping runs each time it is enumerated.
            var alarms = (await _client.Alarms_GetAsync(source_id: $"equals:'{id}'")).Array;

            return alarms.Select(alarm => new AlarmLine
            {
                Id = alarm.Id,
                Message = alarm.Message,
                Priority = (ushort)alarm.Priority?.Level,
                State = (ushort)alarm.State?.Level,
                Timestamp = alarm.Time.Date,
                AssignedTo = alarm.AssignedTo?.DisplayName
            });
        }

        /// <inheritdoc cref="IAlarmRepository.UpdateAlarm(Guid, Guid?, Guid?, string, string)"/>
        public async Task<bool> UpdateAlarm(Guid alarmId, Guid? state = null, Guid? priority = null, string comment = null, string assignedTo = null)
        {
            // A closing reason is attached only when the new state is the closed-state id; any
            // other state, or no state, sends a null reason.
            var reasonForClosing = (state == Constants.StateClosed) ? "AUTO_CLOSED" : null;
            await _client.Alarms_PatchAsync(alarmId, new PatchAlarmBody
            {
                Priority = priority ?? Guid.Empty,
                State = state ?? Guid.Empty,
                ReasonForClosing = reasonForClosing,
                Comment = comment,
                AssignedToDisplayName = assignedTo
            });

            // Returns true whenever the awaited patch call completes; the response is not
            // inspected.
            return true;
        }

        /// <inheritdoc cref="IAlarmRepository.GetAlarmHistory(Guid)"/>
        public async Task<IEnumerable<AlarmUpdate>> GetAlarmHistory(Guid id)
        {
            // Flattens the history so that an entry touching three fields yields three AlarmUpdate
            // items with the same time and author.
            return (await _client.Alarms_GetHistoryAsync(id).ConfigureAwait(false)).Array
                .SelectMany(update => update.ToDtoUpdates());
        }
    }
}
