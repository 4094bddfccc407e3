using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Common.UserAuthentication;
namespace VideoOS.EventServer.AccessControl.Infrastructure.Repository
{
    /// <summary>
    /// Handles access control event operations
    /// </summary>
    public class AccessControlEventRepository : IAccessControlEventRepository
    {
        private readonly IAccessControlSecurityHandler _accessControlSecurityHandler;
        private readonly IDowntimesRepository _downtimesRepository;
        private readonly AccessControlEventsHandler _accessControlEventsHandler;
        /// <summary>
        /// Constructor
        /// </summary>
        public AccessControlEventRepository(IAccessControlSecurityHandler accessControlSecurityHandler, IDowntimesRepository downtimesRepository, ILogger logger)
        {
            _accessControlSecurityHandler = accessControlSecurityHandler;
            _downtimesRepository = downtimesRepository;
            _accessControlEventsHandler = new AccessControlEventsHandler(logger);
        }
        /// <summary>
        /// Get list of access control events.
        /// </summary>
        /// <param name="searchFilter"></param>
        /// <param name="users"></param>
        /// <param name="isVmsAdmin">Whether the user that is querying is an admin</param>
        /// <param name="isServiceUser">Whether the query was from an internal service user</param>
        /// <returns>The events and time of the last event</returns>
        /// <exception cref="CommandFaultException"/>
        public Task<Tuple<AccessControlEventLine[], Guid>> GetAccessControlEventLines(SearchFilter searchFilter, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            // The read-access check runs before any query, so unauthorised users get a command
            // fault synchronously rather than a faulted task.
            if (!_accessControlSecurityHandler.HasAccessControlReadAccess(users))
                throw new UseAccessControlErrorCommandFaultException();

            // The SIDs of all supplied users are flattened so the event handler can filter events
            // by every identity the caller holds.
            var userSids = users.SelectMany(x => x.AllSids);
            return _accessControlEventsHandler.Read(searchFilter, userSids.ToArray(), isVmsAdmin, isServiceUser);
        }
        /// <summary>
        /// Get current page of the list of access control events.
        /// </summary>
        /// <param name="searchFilter"></param>
        /// <param name="users"></param>
        /// <param name="isVmsAdmin">Whether the user that is querying is an admin</param>
        /// <param name="isServiceUser">Whether the query was from an internal admin user</param>
        /// <returns>The events and time of the last event</returns>
        /// <exception cref="CommandFaultException"/>
        public Task<Tuple<AccessControlEventLine[], Guid>> GetAccessControlEventLinePage(SearchFilter searchFilter, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            if (!_accessControlSecurityHandler.HasAccessControlReadAccess(users))
                throw new UseAccessControlErrorCommandFaultException();

            var userSids = users.SelectMany(x => x.AllSids);
            return _accessControlEventsHandler.ReadPage(searchFilter, userSids.ToArray(), isVmsAdmin, isServiceUser);
        }

        /// <summary>
        /// Get the total number of access control events based on a filter condition.
        /// </summary>
        /// <param name="searchFilter"></param>
        /// <param name="users"></param>
        /// <param name="isVmsAdmin">Whether the user that is querying is an admin</param>
        /// <param name="isServiceUser">Whether the query was from an internal admin user</param>
        /// <returns>The count of events and time of the last event</returns>
        /// <exception cref="CommandFaultException"/>
        public Task<Tuple<int, Guid>> GetAccessControlEventLineCount(SearchFilter searchFilter, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            if (!_accessControlSecurityHandler.HasAccessControlReadAccess(users))
                throw new UseAccessControlErrorCommandFaultException();

            var userSids = users.SelectMany(x => x.AllSids);
            return _accessControlEventsHandler.ReadCount(searchFilter, userSids.ToArray(), isVmsAdmin, isServiceUser);
        }

        /// <summary>
        /// Get list of access control events.
        /// </summary>
        /// <param name="searchFilter"></param>
        /// <param name="accessControlItemIds"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="users"></param>
        /// <param name="isVmsAdmin">Whether the user that is querying is an admin</param>
        /// <param name="isServiceUser">Whether the query was from an internal service user</param>
        /// <returns>The events, time of the last event and downtime frames between <paramref name="startTime"/> and <paramref name="endTime"/> for all access control items associated with the returned events.</returns>
        /// <exception cref="CommandFaultException"/>
        public Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>> GetAccessControlEventLinesWithDowntimes(SearchFilter searchFilter, IEnumerable<Guid> accessControlItemIds, DateTime startTime, DateTime endTime, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            // The check is repeated here even though GetAccessControlEventLines checks again, so
            // the downtime query never starts for a caller without read access.
            if (!_accessControlSecurityHandler.HasAccessControlReadAccess(users))
                throw new UseAccessControlErrorCommandFaultException();

            // Despite their names, downtimePromise holds the event lines and eventsPromise holds
            // the downtimes; both queries run concurrently.
            var downtimePromise = GetAccessControlEventLines(searchFilter, users, isVmsAdmin, isServiceUser);
            var eventsPromise = _downtimesRepository.GetDowntimesAsync(accessControlItemIds, startTime, endTime);
            // WhenAll waits for both tasks. If either fails, reading .Result inside the
            // continuation rethrows an AggregateException, so the returned task faults.
            return Task.WhenAll(downtimePromise, eventsPromise).ContinueWith(t => Tuple.Create(downtimePromise.Result, eventsPromise.Result));
        }


        /// <summary>
        /// Get current page of the list of access control events.
        /// </summary>
        /// <param name="searchFilter"></param>
        /// <param name="accessControlItemIds"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="users"></param>
        /// <param name="isVmsAdmin">Whether the user that is querying is an admin</param>
        /// <param name="isServiceUser">Whether the query was from an internal service user</param>
        /// <returns>The events, time of the last event and downtime frames between <paramref name="startTime"/> and <paramref name="endTime"/> for all access control items associated with the returned events.</returns>
        /// <exception cref="CommandFaultException"/>
        public Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>> GetAccessControlEventLinePageWithDowntimes(SearchFilter searchFilter, IEnumerable<Guid> accessControlItemIds, DateTime startTime, DateTime endTime, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            if (!_accessControlSecurityHandler.HasAccessControlReadAccess(users))
                throw new UseAccessControlErrorCommandFaultException();

            // The downtimes cover the supplied item ids and time range, not just the items on this
            // page.
            var downtimePromise = GetAccessControlEventLinePage(searchFilter, users, isVmsAdmin, isServiceUser);
            var eventsPromise = _downtimesRepository.GetDowntimesAsync(accessControlItemIds, startTime, endTime);
            // Same join as the unpaged variant: the result is (event page with last-event id,
            // downtime frames).
            return Task.WhenAll(downtimePromise, eventsPromise).ContinueWith(t => Tuple.Create(downtimePromise.Result, eventsPromise.Result));
        }
    }
}
