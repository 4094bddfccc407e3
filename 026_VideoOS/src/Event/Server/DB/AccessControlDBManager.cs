using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.DB.Search;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.EventServer.DB.AccessControlDbHandlers;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.WebService.AccessControl;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.Event.Server.DB
{
    /// <summary>
    /// Provides read and writing capabilities to the Access Control DB.
    /// </summary>
    public static class AccessControlDBManager
    {
        #region Methods

        /// <summary>
        /// Get Access Control event lines from the database that matches the specified filter and user
        /// </summary>
        /// <param name="searchFilter">Filter to apply enquiry</param>
        /// <param name="userIds">array containing the user Ids</param>
        /// <returns>Returns a task with a tuple of an array of <see cref="VideoOS.EventServer.WebService.AccessControl.AccessControlEventLine"/> and a guid</returns>
        internal static Task<Tuple<AccessControlEventLine[], Guid>> GetAccessControlEventLines(SearchFilter searchFilter, UserId[] userIds)
        {
            // Read access is checked before any query is built; callers without it get a fault
            // instead of an empty result.
            if (!AccessControlSecurityHandler.HasAccessControlReadAccess(userIds))
            {
                throw new VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl.UseAccessControlErrorCommandFaultException();
            }
            // Security ids and roles from all given users are merged and passed on to filter the
            // rows. A null userIds throws here unless the access check already did.
            var sids = userIds.ToList().SelectMany(x => x.AllSids);
            var roles = userIds.ToList().SelectMany(x => x.Roles);

            return AccessControlEventsHandler.Read(searchFilter, sids.ToArray(), roles.ToArray());
        }

        /// <summary>
        /// Gets Access Control event lines form the database filter by a user specefik page.
        /// </summary>
        /// <param name="searchFilter">SearchFilter containing filters for users and events</param>
        /// <param name="userIds">Array of user ids</param>
        /// <returns>Returns a tuple containing an array of <see cref="VideoOS.EventServer.WebService.AccessControl.AccessControlEventLine"/> and a guid to identify the session </returns>
        internal static Task<Tuple<AccessControlEventLine[], Guid>> GetAccessControlEventLinePage(SearchFilter searchFilter, UserId[] userIds)
        {
            // Same access check and id merge as the full read, but only one page is read.
            if (!AccessControlSecurityHandler.HasAccessControlReadAccess(userIds))
            {
                throw new VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl.UseAccessControlErrorCommandFaultException();
            }
            var sids = userIds.ToList().SelectMany(x => x.AllSids);
            var roles = userIds.ToList().SelectMany(x => x.Roles);

            return AccessControlEventsHandler.ReadPage(searchFilter, sids.ToArray(), roles.ToArray());
        }

        /// <summary>
        /// Gets the count of access control events matned by <paramref name="searchFilter"/> and user identified by <paramref name="userIds"/>
        /// </summary>
        /// <param name="searchFilter">SearchFilter containing filters for users and events</param>
        /// <param name="userIds">Array of user ids</param>
        /// <returns>Returns a tuple of the <see cref="int"/> indicating count of matches and a guid to identify session</returns>
        internal static Task<Tuple<int, Guid>> GetAccessControlEventLineCount(SearchFilter searchFilter, UserId[] userIds)
        {
            // Same access check as the reads, so the count matches what the caller could see.
            if (!AccessControlSecurityHandler.HasAccessControlReadAccess(userIds))
            {
                throw new VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl.UseAccessControlErrorCommandFaultException();
            }
            var sids = userIds.ToList().SelectMany(x => x.AllSids);
            var roles = userIds.ToList().SelectMany(x => x.Roles);

            return AccessControlEventsHandler.ReadCount(searchFilter, sids.ToArray(), roles.ToArray());
        }

        /// <summary>
        /// Used to update the access control credential holders
        /// </summary>
        /// <param name="accessControlCredentialHolders">Holder data list</param>
        internal static ReadOnlyCollection<AccessControlCredentialHolderPictureData> UpdateAccessControlCredentialHolders(IEnumerable<AccessControlCredentialHolder> accessControlCredentialHolders)
        {
            // No access check here; callers must enforce who may update holders.
            return AccessControlCredentialHolderHandler.UpdateCredentialHolders(accessControlCredentialHolders);
        }

        /// <summary>
        /// Used to update access control credential holder picture data
        /// </summary>
        /// <param name="accessControlCredentialHolderPictureData">Updated holder picture data</param>
        internal static void UpdateAccessControlCredentialHolderPictureData(AccessControlCredentialHolderPictureData accessControlCredentialHolderPictureData)
        {
            // No access check here either; picture updates pass straight to the handler.
            AccessControlCredentialHolderHandler.UpdateCredentialHolderPictureData(accessControlCredentialHolderPictureData);
        }

        /// <summary>
        /// Used to register a downtime start for a specific guid
        /// </summary>
        /// <param name="guid">The unique guid</param>
        /// <param name="timestamp">The time stamp identifying the downtime start</param>
        /// <param name="deleteTime">The time stamp indicating when the downtime information can be deleted</param>
        internal static void RegisterDowntimeStart(Guid guid, DateTime timestamp, DateTime deleteTime)
        {
            // Delete time marks when this downtime record may be purged.
            AccessControlDowntimeHandler.RegisterDowntimeStart(guid, timestamp, deleteTime);
        }

        /// <summary>
        /// Used to register an end to downtime for a specific guid
        /// </summary>
        /// <param name="guid">The unique guid</param>
        /// <param name="timestamp">The time stamp identifying the downtime end</param>
        /// <param name="deleteTime">The time stamp indicating when the downtime information can be deleted</param>
        internal static void RegisterDowntimeEnd(Guid guid, DateTime timestamp, DateTime deleteTime)
        {
            AccessControlDowntimeHandler.RegisterDowntimeEnd(guid, timestamp, deleteTime);
        }

        /// <summary>
        /// Get the downtimes for the specified guids within the start date and end time.
        /// </summary>
        /// <param name="guids">The unique guids</param>
        /// <param name="start">Start date for the timespan to include.</param>
        /// <param name="end">End date for the timespan to include.</param>
        /// <returns>Returns a collection of <see cref="AccessControlDowntimeData"/></returns>
        internal static ReadOnlyCollection<AccessControlDowntimeData> GetDowntimes(IEnumerable<Guid> guids, DateTime start, DateTime end)
        {
            // Synchronous form; no access check is applied to downtime reads.
            return AccessControlDowntimeHandler.GetDowntimes(guids, start, end);
        }

        /// <summary>
        /// Get the downtimes for the specified guids within the start date and end time.
        /// </summary>
        /// <param name="guids">The unique guids</param>
        /// <param name="start">Start date for the timespan to include.</param>
        /// <param name="end">End date for the timespan to include.</param>
        /// <returns>Returns an awaitable task with an array of type <see cref="AccessControlDowntimeData"/></returns>
        internal static Task<AccessControlDowntimeData[]> GetDowntimesAsync(IEnumerable<Guid> guids, DateTime start, DateTime end)
        {
            return AccessControlDowntimeHandler.GetDowntimesAsync(guids, start, end);
        }


        /// <summary>
        /// Gets Access Control event lines and downtimes
        /// </summary>
        /// <param name="searchFilter">Filter to apply enquiry</param>
        /// <param name="userIds">array containing the user Ids</param>
        /// <param name="guids">Guids to get downtimes for</param>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        /// <returns>Returns a task with the event lines and the downtimes</returns>
        internal static Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>> GetAccessControlEventLinesWithDowntimes(SearchFilter searchFilter, UserId[] userIds, IEnumerable<Guid> guids, DateTime start, DateTime end)
        {
            // Checked here too, so a denied caller fails before either query starts.
            if (!AccessControlSecurityHandler.HasAccessControlReadAccess(userIds))
            {
                throw new VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl.UseAccessControlErrorCommandFaultException();
            }
            // Event lines and downtimes are queried in parallel; GetAccessControlEventLines checks
            // access again.
            var taskEvents = AccessControlDBManager.GetAccessControlEventLines(searchFilter, userIds);
            var taskDowntimes = AccessControlDBManager.GetDowntimesAsync(guids, start, end);
            // If either task faults, reading Result throws inside the continuation, so the
            // returned task faults with an AggregateException wrapping the first error.
            return Task.WhenAll(taskEvents, taskDowntimes).ContinueWith(t => Tuple.Create(taskEvents.Result, taskDowntimes.Result));
        }

        /// <summary>
        /// Gets Access Control event lines and downtimes per page
        /// </summary>
        /// <param name="searchFilter">Filter to apply enquiry</param>
        /// <param name="userIds">array containing the user Ids</param>
        /// <param name="guids">Guids to get downtimes for</param>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        /// <returns>Returns a task with the event line page and the downtimes</returns>
        internal static Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>> GetAccessControlEventLinePageWithDowntimes(SearchFilter searchFilter, UserId[] userIds, IEnumerable<Guid> guids, DateTime start, DateTime end)
        {
            if (!AccessControlSecurityHandler.HasAccessControlReadAccess(userIds))
            {
                throw new VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl.UseAccessControlErrorCommandFaultException();
            }
            // Same as the combined read above, but with one page of event lines.
            var taskEvents = AccessControlDBManager.GetAccessControlEventLinePage(searchFilter, userIds);
            var taskDowntimes = AccessControlDBManager.GetDowntimesAsync(guids, start, end);
            // A fault in either query faults the returned task through Result.
            return Task.WhenAll(taskEvents, taskDowntimes).ContinueWith(t => Tuple.Create(taskEvents.Result, taskDowntimes.Result));
        }

        #endregion
    }
}
