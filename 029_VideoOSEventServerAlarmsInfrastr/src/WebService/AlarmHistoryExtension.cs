/*
 * Expands one alarm history entry into a list of named field updates that share the entry's time
 * and author. Strings are included only when non-empty, and numbers only when above -1. An entry
 * with all strings empty and both numbers at -1 or below therefore gives an empty array.
 */
using System.Collections.Generic;
using System.Globalization;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Dto;

namespace VideoOS.EventServer.Alarms.Infrastructure.WebService
{
    public static class AlarmHistoryExtension
    {
        /// <summary>
        /// Updates always come in this order: Comment, StateInt, StateName, PriorityInt,
        /// PriorityName, AssignedTo, ReasonCode. For example, Text "ack", State -1 and Priority 0
        /// give a Comment update with "ack" and a PriorityInt update with "0".
        /// </summary>
        public static AlarmUpdate[] ToAlarmUpdates(this AlarmHistory alarmHistory)
        {
            var alarmUpdates = new List<AlarmUpdate>();
            if (!string.IsNullOrEmpty(alarmHistory.Text))
            {
                alarmUpdates.Add(new AlarmUpdate("Comment", alarmHistory.Text, alarmHistory.Time,
                    alarmHistory.Author));
            }
            if (alarmHistory.State > -1)
            {
                // Invariant culture keeps the number free of culture-specific formatting.
                alarmUpdates.Add(new AlarmUpdate("StateInt", alarmHistory.State.ToString(CultureInfo.InvariantCulture), alarmHistory.Time,
                    alarmHistory.Author));
            }
            if (!string.IsNullOrEmpty(alarmHistory.StateName))
            {
                alarmUpdates.Add(new AlarmUpdate(nameof(AlarmHistory.StateName), alarmHistory.StateName, alarmHistory.Time,
                    alarmHistory.Author));
            }
            if (alarmHistory.Priority > -1)
            {
                alarmUpdates.Add(new AlarmUpdate("PriorityInt", alarmHistory.Priority.ToString(CultureInfo.InvariantCulture), alarmHistory.Time,
                    alarmHistory.Author));
            }
            if (!string.IsNullOrEmpty(alarmHistory.PriorityName))
            {
                alarmUpdates.Add(new AlarmUpdate(nameof(AlarmHistory.PriorityName), alarmHistory.PriorityName, alarmHistory.Time,
                    alarmHistory.Author));
            }
            if (!string.IsNullOrEmpty(alarmHistory.AssignedTo))
            {
                alarmUpdates.Add(new AlarmUpdate(nameof(AlarmHistory.AssignedTo), alarmHistory.AssignedTo, alarmHistory.Time,
                    alarmHistory.Author));
            }
            if (!string.IsNullOrEmpty(alarmHistory.ReasonCode))
            {
                alarmUpdates.Add(new AlarmUpdate(nameof(AlarmHistory.ReasonCode), alarmHistory.ReasonCode, alarmHistory.Time,
                    alarmHistory.Author));
            }

            return alarmUpdates.ToArray();
        }
    }
}
