/*
 * Declares alarm clean-up: counting the alarms marked for deletion, marking alarms against
 * separate cutoffs for closed and other alarms, and cleaning up, which yields updated alarm lines.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmCleanUpRepository
    {
        int GetToBeDeleted();
        int SetToBeDeleted(DateTime deleteTimeOther, DateTime deleteTimeClosed);
        IEnumerable<UpdatedAlarmLine> CleanUp();
    }
}
