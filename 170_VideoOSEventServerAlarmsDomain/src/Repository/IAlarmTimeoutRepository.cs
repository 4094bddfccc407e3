/*
 * Declares a timeout query by definition id, timeout and rule type that returns int and string
 * pairs, and a call that marks one alarm by its int id.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmTimeoutRepository
    {
        IEnumerable<Tuple<int, string>> GetAlarmsTimeout(string alarmDefinitionId, int timeout, string ruleType);
        void SetAlarmTimeout(int alarmId);
    }
}
