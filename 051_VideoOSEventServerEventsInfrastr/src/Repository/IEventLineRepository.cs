/*
 * Declares the storage queries for event lines: paged synchronous and asynchronous reads, a count
 * per search group, and a search-filter query.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Events.Infrastructure.Communication;

#endregion

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    /// <summary>
    /// Represents the repository that handles communication with the physical storage for the EventLinePart.
    /// </summary>
    public interface IEventLineRepository
    {
        /// <summary>
        /// from and maxCount page the results. isAdmin defaults to false for callers that omit it.
        /// </summary>
        EventLine[] GetEventLines(int from, int maxCount, EventFilter filter, IUser[] userIds, bool isAdmin = false);
        Task<int> GetEventCount(SearchGroup searchGroup, IEnumerable<IUser> users);
        Task<EventLine[]> GetEventLinesAsync(int from, int maxCount, EventFilter filter, IUser[] userIds, bool isAdmin = false);

        /// <summary>
        /// This overload returns the found lines together with a Guid and a bool in a single tuple.
        /// </summary>
        Task<System.Tuple<EventLine[], System.Guid, bool>> GetEventLines(SearchFilter searchFilter, IUser[] userIds);
    }
}
