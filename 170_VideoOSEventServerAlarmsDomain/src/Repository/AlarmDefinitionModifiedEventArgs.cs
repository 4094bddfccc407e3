/*
 * Carries an alarm definition and the kind of change made to it; both values are set once in the
 * constructor and cannot be changed afterwards.
 */
using System;
using VideoOS.EventServer.Alarms.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public class AlarmDefinitionModifiedEventArgs : EventArgs
    {
        public enum Action
        {
            Created,
            Updated,
            Deleted,
            // The names the alarm definition subscriber (029's ESSConnector) switches on.
            Added = Created,
            Changed = Updated,
            Removed = Deleted
        }

        public AlarmDefinitionModifiedEventArgs(AlarmDefinition alarmDefinition, Action action)
        {
            AlarmDefinition = alarmDefinition;
            AlarmDefinitionAction = action;
        }

        public AlarmDefinition AlarmDefinition { get; }

        public Action AlarmDefinitionAction { get; }
    }
}
