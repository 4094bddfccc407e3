/*
 * Declares alarm statistics: a read for the given users and flags, a batch update, and a
 * dictionary of per-device statistics keyed by a pair of Guids.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmStatisticsRepository
    {
        IEnumerable<Statistic> GetStatistics(IUser[] users, bool isVmsAdmin, bool isServiceUser);
        void UpdateStatistics(IEnumerable<AlarmStatisticUpdate> alarmStatisticUpdates);
        Dictionary<Tuple<Guid, Guid>, StatisticsPerDevice> Statistics { get; }
    }
}
