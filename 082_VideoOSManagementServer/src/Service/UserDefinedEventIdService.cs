using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server.Service
{
    /// <summary>
    /// Service that keeps a cache of user defined events to ease lookup.
    /// </summary>
    internal class UserDefinedEventIdService : IGeminiServerService, IUserDefinedEventIdService
    {
        private static object _lockObject = new object();
        private static DateTime _validUntil = DateTime.MinValue;
        private static HashSet<Guid> _userDefinedEvents;
        private const int TimeoutInSeconds = 60;

        /// <summary>
        /// Flush any cache
        /// </summary>
        public void FlushCache()
        {
            lock (_lockObject)
            {
                _userDefinedEvents = null;
            }
        }

        /// <summary>
        /// Check if a give event id is a user defined event
        /// </summary>
        /// <param name="requestContext">Current request context</param>
        /// <param name="id">Event id ask by the event</param>
        /// <returns>True or false</returns>
        public bool IsUserDefinedEvent(IGeminiRequestContext requestContext, Guid id)
        {
            lock (_lockObject)
            {
                // Either a flush or an expired timestamp triggers a reload. The query runs inside
                // the lock, so concurrent callers wait for it.
                if (_userDefinedEvents == null || _validUntil < DateTime.UtcNow)
                {
                    InitializeCache(requestContext);
                }

                return _userDefinedEvents.Contains(id);
            }
        }

        private static void InitializeCache(IGeminiRequestContext requestContext)
        {
            var userDefinedIds = UserDefinedEvent.QueryUserDefinedEventIds(requestContext);
            var newUserDefinedEvents = new HashSet<Guid>();
            foreach (var id in userDefinedIds)
            {
                // Ids that do not parse as GUIDs are skipped quietly and never match.
                if (Guid.TryParse(id, out Guid guid))
                {
                    newUserDefinedEvents.Add(guid);
                }
            }

            // Lock re-entry by the same thread is allowed, so taking the lock again from
            // IsUserDefinedEvent cannot deadlock.
            lock (_lockObject)
            {
                _userDefinedEvents = newUserDefinedEvents;
            }

            // One more minute before refresh
            _validUntil = DateTime.UtcNow + TimeSpan.FromSeconds(TimeoutInSeconds);
        }

        /// <summary>
        /// There is no background work. The cache is filled lazily on the first lookup.
        /// </summary>
        public void StartService(IGeminiRequestContext requestContext)
        {
        }

        public void StopService(IGeminiRequestContext requestContext)
        {
        }
    }
}
