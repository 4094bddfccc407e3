using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Authorization;
using System;

namespace VideoOS.EventServer.Common.Domain.FetchSession.Common
{
    /// <summary>
    /// Base interface for accessing the behavior of line fetch manager. 
    /// </summary>
    public interface ILineFetchManager<T> where T : Filter
    {
        /// <summary>
        /// Start the manager before opening any session and Close it when done. T is limited to
        /// Filter types, and GetSessionFilter returns the filter of that type. Every session call
        /// again takes the users array and the session id returned by StartSession. maxCount in
        /// GetLines sets the most lines one call returns.
        /// </summary>
        void Start();

        void Close();

        /// <summary>
        /// Method to create or start a new line fetch session.
        /// 
        /// Usage pattern of this method should be:
        /// 
        /// StartSession(Filter/SearchCriteria) Return FetchSessionID
        /// foreach(GetLines(FetchSessionID, count)
        /// 
        /// Consuming code should end with stopsession(FetchSessionID) in try-catch-finnally statement.
        /// </summary>
        /// <param name="filter">Filter is filtering criteria that is used when selecting rows. 
        /// It could be such as authority, category, type of event, timeinterval, sorting order)
        /// </param>
        Guid StartSession(T filter, IUser[] userIds);

        /// <summary>
        /// Method to close an existing line fetch session.
        /// </summary>
        void StopSession(Guid id, IUser[] userIds);

        /// <summary>
        /// Method to fetch no. of events based on the defined FetchSession filter.
        /// </summary>
        FetchUpdateData GetLines(Guid sessionId, int maxCount, IUser[] userIds);

        /// <summary>
        /// Method to fetch information about session filter such as alarm category, user, state etc.
        /// </summary>
        T GetSessionFilter(Guid sessionId);
    }
}
