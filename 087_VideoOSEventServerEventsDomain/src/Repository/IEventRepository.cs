/*
 * Reads domain Events by id or as a page given top and skip, conditions and ordering. It also
 * counts matches and adds events. Reads depend on the caller's users and on admin and service-user
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.Domain.Repository
{
    public interface IEventRepository
    {
        Task<Event> GetByIdAsync(Guid eventId, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        Task<IEnumerable<Event>> GetAsync(int top, int skip, Condition[] conditions, OrderBy[] orderBy, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        Task<int> GetCountAsync(IList<IUser> users, Condition[] conditions, bool isVmsAdmin, bool isServiceUser);
        void Add(Event newEvent);
    }
}
