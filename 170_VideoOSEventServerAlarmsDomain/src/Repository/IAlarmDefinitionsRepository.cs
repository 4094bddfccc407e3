/*
 * Declares storage of alarm definitions: read all of them or one by Guid, and create, update or
 * delete one. Each of those three changes takes the array of acting users and returns a
 * definition.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmDefinitionsRepository
    {
        /// <summary>
        /// Subscribers receive AlarmDefinitionModifiedEventArgs, and the interface itself does not
        /// fix which calls raise this event.
        /// </summary>
        event EventHandler<AlarmDefinitionModifiedEventArgs> AlarmDefinitionModified;
        IEnumerable<AlarmDefinition> GetAlarmDefinitions();
        AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId);
        AlarmDefinition UpdateAlarmDefinition(AlarmDefinition alarmDefinition, IUser[] userIds);
        AlarmDefinition CreateAlarmDefinition(AlarmDefinition alarmDefinition, IUser[] userIds);
        AlarmDefinition DeleteAlarmDefinition(Guid alarmDefinitionId, IUser[] userIds);
    }
}
