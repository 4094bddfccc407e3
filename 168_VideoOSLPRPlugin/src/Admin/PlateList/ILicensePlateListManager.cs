/*
 * Asynchronous operations on the contents of one plate list, identified by listId: paged reads,
 * adds, deletes, clearing and counting, each optionally filtered by a search string.
 */
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    public interface ILicensePlateListManager
    {
        /// <summary>
        /// Pages through a list with startIndex and count; GetLicensePlateCountAsync with the same
        /// filter gives the total to page against.
        /// </summary>
        Task<LicensePlateInfo[]> GetLicensePlatesAsync(System.Guid listId, int startIndex, int count, string searchFilter, bool showErrorDialogOnFail);
        Task<int> AddLicensePlatesAsync(System.Guid listId, System.Collections.Generic.IEnumerable<LicensePlateInfo> newPlates, bool showErrorDialogOnFail);
        Task<int> DeleteLicensePlatesAsync(System.Guid listId, string[] licensePlates, bool showErrorDialogOnFail);
        Task<bool> ClearListContentsAsync(System.Guid listId);
        Task<int> GetLicensePlateCountAsync(System.Guid listId, string searchFilter);
    }
}
