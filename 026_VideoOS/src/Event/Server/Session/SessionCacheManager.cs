using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.Event.Server.Session
{
    /// <summary>
    /// Session cache manager to manage access to session cache and apply any transformations
    /// on user ids dependant on consumer
    /// </summary>
    public class SessionCacheManager : ISessionCacheManager
    {
        #region Private members
        /// <summary>
        /// Session cache to use.
        /// </summary>
        private ISessionCache _sessionCache;
        /// <summary>
        /// User id transformers to apply on user id collection.
        /// </summary>
        private List<IUserIdTransformer> _transformers;
        #endregion
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionCacheManager" /> class.
        /// </summary>
        /// <param name="sessionCache">The session cache.</param>
        public SessionCacheManager(ISessionCache sessionCache)
        {
            _sessionCache = sessionCache;
            _transformers = new List<IUserIdTransformer>();
        }

        #endregion

        /// <summary>
        /// Apply transformers to the get user ids result for the cache manager
        /// </summary>
        /// <param name="transformers">Transformers to be applied</param>
        public void ApplyTransformers(IEnumerable<IUserIdTransformer> transformers)
        {
            // The list is copied, so later changes to the caller's sequence do not alter the
            // transformers; each call replaces the previous set.
            _transformers = new List<IUserIdTransformer>(transformers);
        }

        #region ISessionCacheManager implementation

        /// <summary>
        /// Get the user ids for a session after the registered transformers are applied to the user IDs.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>Transformed User IDs for a session</returns>
        public IEnumerable<IUser> GetTransformedUserIds(Guid sessionId)
        {
            // Reading through the cache restarts the session's expiry and raises the updated
            // event, just like an untransformed read.
            IEnumerable<IUser> userIds = _sessionCache.GetUserIds(sessionId);
            // The empty Guid is the one session id treated as not belonging to a current user, and
            // each transformer receives that flag.
            bool isCurrentUser = !sessionId.Equals(Guid.Empty);

            // Transformers run in list order, each taking the previous one's output, so reordering
            // them can change the result.
            foreach (IUserIdTransformer transformer in _transformers)
            {
                userIds = transformer.Transform(userIds, isCurrentUser);
            }

            return userIds;
        }

        /// <summary>
        /// Get the user ids for a session.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>User IDs for a session</returns>
        public IEnumerable<IUser> GetUserIds(Guid sessionId)
        {
            return _sessionCache.GetUserIds(sessionId);
        }

        /// <summary>
        /// Add used IDs to a session
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="userIds">Collection of user Ids</param>
        public void AddUserIds(Guid sessionId, IEnumerable<IUser> userIds)
        {
            _sessionCache.AddUserIds(sessionId, userIds);
        }

        /// <summary>
        /// Set user ids to a session, overwriting the existing ones.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="userIds">Collection of user Ids</param>
        public void SetUserIds(Guid sessionId, IEnumerable<IUser> userIds)
        {
            _sessionCache.SetUserIds(sessionId,userIds);
        }

        /// <summary>
        /// Extend the session timeout.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        public void Touch(Guid sessionId)
        {
            _sessionCache.Touch(sessionId);
        }

        /// <summary>
        /// Session updated event
        /// </summary>
        public event EventHandler<SessionCacheEventArgs> SessionUpdated
        {
            add
            {
                // Handlers attach directly to the cache, so a handler added here can be removed
                // either here or on the cache.
                _sessionCache.SessionUpdated += value;
            }

            remove
            {
                _sessionCache.SessionUpdated -= value;
            }
        }

        /// <summary>
        /// Session deleted event
        /// </summary>
        public event EventHandler<SessionCacheEventArgs> SessionDeleted
        {
            add
            {
                _sessionCache.SessionDeleted += value;
            }

            remove
            {
                _sessionCache.SessionDeleted -= value;
            }
        }

        #endregion
    }
}
