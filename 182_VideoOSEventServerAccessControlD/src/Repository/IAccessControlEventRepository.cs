/*
 * Declares asynchronous queries for access control event lines, filtered by a SearchFilter and by
 * the caller's user accounts, admin flag and service-user flag. Each result pairs the lines or the
 * count with a Guid. The WithDowntimes variants also take item ids and a time range.
 */
using System;
using System.Threading.Tasks;

using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    public interface IAccessControlEventRepository
    {
        Task<Tuple<AccessControlEventLine[], Guid>> GetAccessControlEventLines(SearchFilter searchFilter,
            IUser[] users, bool isVmsAdmin, bool isServiceUser);

        /// <summary>
        /// Takes the same parameters as GetAccessControlEventLines and returns the same
        /// line-and-Guid pair.
        /// </summary>
        Task<Tuple<AccessControlEventLine[], Guid>> GetAccessControlEventLinePage(SearchFilter searchFilter,
            IUser[] users, bool isVmsAdmin, bool isServiceUser);

        Task<Tuple<int, Guid>> GetAccessControlEventLineCount(SearchFilter searchFilter, IUser[] users, bool isVmsAdmin, bool isServiceUser);

        /// <summary>
        /// The outer tuple holds the same line-and-Guid pair the other methods return, together
        /// with the downtime records for the given items between startTime and endTime.
        /// </summary>
        Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>>
            GetAccessControlEventLinesWithDowntimes(SearchFilter searchFilter,
                System.Collections.Generic.IEnumerable<Guid> accessControlItemIds, DateTime startTime,
                DateTime endTime, IUser[] users, bool isVmsAdmin, bool isServiceUser);

        Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>>
            GetAccessControlEventLinePageWithDowntimes(SearchFilter searchFilter,
                System.Collections.Generic.IEnumerable<Guid> accessControlItemIds, DateTime startTime,
                DateTime endTime, IUser[] users, bool isVmsAdmin, bool isServiceUser);
    }
}
