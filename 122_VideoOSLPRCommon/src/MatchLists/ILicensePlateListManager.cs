/*
 * Async operations on one plate list by id. They cover paging plates from a start index with a
 * search filter, adding and deleting plates, clearing the list, and counting matches for a filter.
 * Three of the calls take a flag for showing an error dialog on failure. A telemetry client is
 * also exposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LPR.Common.MatchLists.Telemetry;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;

namespace VideoOS.LPR.Common.MatchLists
{
    public interface ILicensePlateListManager
    {
        Task<LicensePlateInfo[]> GetLicensePlatesAsync(Guid listId, int startIndex, int count, string searchFilter, bool showErrorDialogOnFail);
        Task<int> AddLicensePlatesAsync(Guid listId, IEnumerable<LicensePlateInfo> newPlates, bool showErrorDialogOnFail);
        Task<int> DeleteLicensePlatesAsync(Guid listId, IEnumerable<LicensePlate> licensePlates, bool showErrorDialogOnFail);
        Task<bool> ClearListContentsAsync(Guid listId);
        Task<int> GetLicensePlateCountAsync(Guid listId, string searchFilter);
        IMatchListTelemetryClient GetMatchListTelemetryClient();
    }
}
