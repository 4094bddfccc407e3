using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain.Dto;
using VideoOS.EventServer.Alarms.RestApi.Client;

namespace VideoOS.EventServer.AccessControl.Infrastructure.Repository
{
    public static class AlarmUpdatesExtensions
    {
        /// <summary>
        /// Convert update and concerned fields query response to DTO.
        /// </summary>
        /// <param name="alarmUpdates">Query response item</param>
        /// <returns>List of DTO.</returns>
        public static IEnumerable<AlarmUpdate> ToDtoUpdates(this AlarmUpdates alarmUpdates)
        {
            // Every field from the same entry shares that entry's time and the user who modified
            // it.
            return alarmUpdates.ModifiedFields.Select(field => new AlarmUpdate(field.Field, field.Value.ToString(), alarmUpdates.Time, alarmUpdates.ModifiedBy));
        }
    }
}
