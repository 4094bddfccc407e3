namespace VideoOS.EventServer.Common.Infrastructure.Session
{
    using System;
    using System.Collections.Generic;
    using VideoOS.Common.UserAuthentication;

    /// <summary>
    /// Holds user lists per session id. SessionUpdated and SessionDeleted identify the session
    /// through SessionCacheEventArgs.
    /// </summary>
    public interface ISessionCacheManager
    {
        /// <summary>
        /// Returns the users from the transformed user ids. If any conversion fails, this method will return 0 results.
        /// </summary>
        IEnumerable<IUser> GetTransformedUserIds(Guid sessionId);

        IEnumerable<IUser> GetUserIds(Guid sessionId);

        void AddUserIds(Guid sessionId, IEnumerable<IUser> userIds);

        void SetUserIds(Guid sessionId, IEnumerable<IUser> userIds);

        void Touch(Guid sessionId);

        event EventHandler<SessionCacheEventArgs> SessionUpdated;

        event EventHandler<SessionCacheEventArgs> SessionDeleted;
    }
}
