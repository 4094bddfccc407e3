/*
 * Stores BaseEvents and reads them back singly or in bulk. Reads are scoped to the caller's users
 * and to admin and service-user flags.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Repository
{
    public interface IBaseEventRepository
    {
        void AddEvent(BaseEvent baseEvent);
        BaseEvent GetEvent(Guid id, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        Task<BaseEvent[]> GetEventsAsync(IEnumerable<Guid> eventIds, IUser[] users, bool isVmsAdmin, bool isServiceUser);
    }
}
