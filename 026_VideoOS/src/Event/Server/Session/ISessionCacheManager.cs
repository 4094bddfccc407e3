using System;
using System.Collections.Generic;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Session
{
    /// <summary>
    /// A manager interface for storing data associated with a client or mobile session.
    /// </summary>
    public interface ISessionCacheManager
    {
        /// <summary>
        /// Gets the list of associated users that impersonates the specified
        /// session. The identity user is not impersonated, but strictly only based
        /// on event server session data.
        /// </summary>
        /// <param name="sessionId">the impersonating session</param>
        /// <returns>list with impersonated users or empty list if session has no impersonations</returns>
        IEnumerable<UserId> GetTransformedUserIds(Guid sessionId);

        /// <summary>
        /// Gets the list of associated users that impersonates the specified
        /// session.
        /// </summary>
        /// <param name="sessionId">the impersonating session</param>
        /// <returns>list with impersonated users or empty list if session has no impersonations</returns>
        IEnumerable<UserId> GetUserIds(Guid sessionId);

        /// <summary>
        /// Adds the specified user to the other users that is being impersonated in this session.
        /// </summary>
        /// <param name="sessionId">the session that wants to impersonate</param>
        /// <param name="userIds">one or more users that the session wants to impersonate</param>
        void AddUserIds(Guid sessionId, IEnumerable<UserId> userIds);

        /// <summary>
        /// Configures the list of users that the specified session shall impersonate.
        /// </summary>
        /// <param name="sessionId">the session that wants to impersonate</param>
        /// <param name="userIds">one or more users that the session wants to impersonate</param>
        void SetUserIds(Guid sessionId, IEnumerable<UserId> userIds);

        /// <summary>
        /// Updates the refresh timestamp of the session.
        /// </summary>
        void Touch(Guid sessionId);

        /// <summary>
        /// Invoked when a sessions impoersonated users change.
        /// The object parameter is SessionCacheEventArgs.
        /// </summary>
        event EventHandler<SessionCacheEventArgs> SessionUpdated;

        /// <summary>
        /// Invoked when a session is deleted.
        /// The object parameter is SessionCacheEventArgs.
        /// </summary>
        event EventHandler<SessionCacheEventArgs> SessionDeleted;
    }
}
