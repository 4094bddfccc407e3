/*
 * Declares asynchronous reads of alarm message strings for the given users, either paged with an
 * admin flag or all at once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmMessageRepository
    {
        Task<IEnumerable<string>> GetMessagesAsync(IUser[] users, int page, int size, bool isAdmin);
        Task<IEnumerable<string>> GetAllMessagesAsync(IUser[] users);
    }
}
