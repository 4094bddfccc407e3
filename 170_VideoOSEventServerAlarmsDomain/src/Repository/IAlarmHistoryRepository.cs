/*
 * Declares asynchronous reads of one alarm's history. Callers get it either paged by page and size
 * or in full, and both are scoped by the users array and the admin and service-user flags.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmHistoryRepository
    {
        Task<IEnumerable<AlarmHistory>> GetHistoryAsync(Guid alarmId, int page, int size, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        Task<IEnumerable<AlarmHistory>> GetAllHistoryAsync(Guid alarmId, IUser[] users, bool isVmsAdmin, bool isServiceUser);
    }
}
