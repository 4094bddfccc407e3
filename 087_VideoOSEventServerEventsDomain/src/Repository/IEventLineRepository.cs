/*
 * Counts and pages event lines for a caller given as users plus admin and service-user flags.
 * Lines are fetched by offset and maximum count under an EventFilter, either synchronously or
 * asynchronously. They can also be fetched by a SearchFilter, whose result also carries a Guid and
 * a flag.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Communication;

namespace VideoOS.EventServer.Events.Domain.Repository
{
    public interface IEventLineRepository
    {
        Task<int> GetEventCount(SearchGroup searchGroup, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        
        EventLine[] GetEventLines(int from, int maxCount, EventFilter filter, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        
        Task<Tuple<EventLine[], Guid, bool>> GetEventLines(SearchFilter searchFilter, IUser[] users, bool isVmsAdmin, bool isServiceUser);

        Task<EventLine[]> GetEventLinesAsync(int from, int maxCount, EventFilter filter, IUser[] users, bool isVmsAdmin, bool isServiceUser);
    }
}
