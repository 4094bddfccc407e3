using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.Event.Server.Session
{
    /// <summary>
    /// Cache for keeping track of sessions between the event server and other servers, along with their associated user ids
    /// </summary>
    public interface ISessionCache : IDisposable
    {
        /// <summary>
        /// Start the cache
        /// </summary>
        void Start();

        /// <summary>
        /// Close the cache
        /// </summary>
        void Close();

        /// <summary>
        /// Add ids from the given list to the session identified by the given sessionId. If the session does not exist, it is created.
        /// </summary>
        /// <param name="sessionId">SessionId to set userIds for</param>
        /// <param name="userIds">UserIds that are to be added</param>
        void AddUserIds(Guid sessionId, IEnumerable<IUser> userIds);

        /// <summary>
        /// Set the userIds for the session identified by the given sessionId. Any old userIds are discarded.
        /// If the session does not exist, it is created.
        /// </summary>
        /// <param name="sessionId">SessionId to set userIds for</param>
        /// <param name="userIds">UserIds to match with the sessions</param>
        void SetUserIds(Guid sessionId, IEnumerable<IUser> userIds);

        /// <summary>
        /// Returns the userIds associated with the given session.
        /// </summary>
        /// <param name="sessionId">Session Id to retrieve the userIds for</param>
        /// <returns>Associated userIds</returns>
        IEnumerable<IUser> GetUserIds(Guid sessionId);

        /// <summary>
        /// Update the last used timestamp for the given session, so it is not removed from the cache when things expire.
        /// </summary>
        /// <param name="sessionId">SessionId to update</param>
        void Touch(Guid sessionId);

        /// <summary>
        /// Session has been updated.
        /// </summary>
        event EventHandler<SessionCacheEventArgs> SessionUpdated;

        /// <summary>
        /// Session has been deleted.
        /// </summary>
        event EventHandler<SessionCacheEventArgs> SessionDeleted;
    }
}
