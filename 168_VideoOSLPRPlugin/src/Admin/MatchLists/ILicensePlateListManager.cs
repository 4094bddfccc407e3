/*
 * Async access to the contents of one plate list, chosen by list id. It offers paged, filtered
 * reads, adding and deleting entries, clearing, counting and a telemetry client. Add and delete
 * return counts, which callers can compare with the number of items they sent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.MatchLists.Telemetry;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    public interface ILicensePlateListManager
    {
        Task<LicensePlateInfo[]> GetLicensePlatesAsync(Guid listId, int startIndex, int count, string searchFilter, bool showErrorDialogOnFail);
        /// <summary>
        /// The showErrorDialogOnFail flag lets the caller decide whether a failure is shown to the
        /// user in a dialog.
        /// </summary>
        Task<int> AddLicensePlatesAsync(Guid listId, IEnumerable<LicensePlateInfo> newPlates, bool showErrorDialogOnFail);
        Task<int> DeleteLicensePlatesAsync(Guid listId, IEnumerable<LicensePlate> licensePlates, bool showErrorDialogOnFail);
        Task<bool> ClearListContentsAsync(Guid listId);
        Task<int> GetLicensePlateCountAsync(Guid listId, string searchFilter);
        IMatchListTelemetryClient GetMatchListTelemetryClient();
    }
}
