/*
 * Declares three Write overloads that return the updated line or lines together with
 * AlarmStatisticUpdate entries. The first applies key-value updates, and the second sets text,
 * state, priority and assignee explicitly. The third moves an object from an old to a new state
 * with a close reason and returns a list of updated lines.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmUpdateHandler
    {
        (UpdatedAlarmLine, List<AlarmStatisticUpdate>) Write(
            Guid id,
            KeyValuePair<string, string>[] updates,
            string author,
            DateTime timestamp);

        (UpdatedAlarmLine, List<AlarmStatisticUpdate>) Write(
            Guid id,
            string text,
            int state,
            string stateName,
            int priority,
            string assignedTo,
            string author,
            DateTime time);

        (List<UpdatedAlarmLine>, List<AlarmStatisticUpdate>) Write(
            Guid objectId,
            int oldState,
            int newState,
            string newStateName,
            string closeReason,
            string assignedTo,
            string author,
            DateTime time);
    }
}
