/*
 * Turns raw alarm history rows into one AlarmUpdatesDto for each distinct pair of time and author.
 * Each entry holds the comment and the field changes made in that step.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmHistory
{
    static class AlarmHistoryAlarmUpdatesConverter
    {
        /// <summary>
        /// alarmHistory must not be null, because GroupBy throws on null; an empty array yields an
        /// empty result.
        /// </summary>
        internal static AlarmUpdatesDto[] ToAlarmUpdatesDtoArray(
            VideoOS.EventServer.Alarms.Domain.AlarmHistory[] alarmHistory)
        {
            var result = new List<AlarmUpdatesDto>();

            // KeyValuePair compares by its members, so rows with the same time and author merge
            // into one group, and groups keep the order in which each key first appears.
            foreach (var group in alarmHistory.GroupBy(x => new KeyValuePair<System.DateTime, string>(x.Time, x.Author)))
            {
                var updatesDto = new AlarmUpdatesDto(group.Key.Key, group.Key.Value);
                
                foreach (var alarm in group)
                {
                    // If several rows in a group carry text, the last one's text becomes the
                    // comment.
                    if (!string.IsNullOrEmpty(alarm.Text))
                    {
                        updatesDto.Comment = alarm.Text;
                    }

                    // Only values above -1 are recorded, so a row with State 2 and Priority -1
                    // adds only a state.level entry of 2.
                    if (alarm.State > -1)
                    {
                        updatesDto.AddUpdate("state.level", alarm.State);
                    }

                    if (alarm.Priority > -1)
                    {
                        updatesDto.AddUpdate("priority.level", alarm.Priority);
                    }

                    if (!string.IsNullOrEmpty(alarm.AssignedTo))
                    {
                        updatesDto.AddUpdate("assignedTo.displayName", alarm.AssignedTo);
                    }

                    if (!string.IsNullOrEmpty(alarm.ReasonCode))
                    {
                        updatesDto.AddUpdate("reasonForClosing", alarm.ReasonCode);
                    }

                }

                result.Add(updatesDto);
            }

            return result.ToArray();
        }
    }
}
