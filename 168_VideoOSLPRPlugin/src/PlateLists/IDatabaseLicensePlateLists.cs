/*
 * Extends ILicensePlateLists with an initialization flag, access to a DatabaseManager, and
 * asynchronous operations over match lists and their plates: searching events, renaming, adding,
 * deleting, clearing, counting, paged fetching and lookups. Several mutating calls return an int
 * count.
 */
using System;
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Search;
using VideoOS.LPR.Plugin.DB;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.LPR.Plugin.PlateLists
{
    internal interface IDatabaseLicensePlateLists : ILicensePlateLists
    {
        bool IsInitialized { get; }

        DatabaseManager DatabaseManager { get; }

        Task<Tuple<EventLine[], Guid>> SearchLicensePlateEventsAsync(SearchFilter filter, string[] allSids);

        Task RenameMatchListAsync(Guid id, string name);

        Task<int> AddLicensePlatesAsync(Guid listId, LicensePlateInfo[] licensePlateInfos);

        Task<int> DeleteLicensePlatesAsync(Guid listId, LicensePlate[] plates);

        Task DeleteMatchListsAsync(Guid[] ids);

        Task<int> ClearLicensePlatesAsync(Guid listId);

        Task<int> GetLicensePlateCountAsync(Guid listId, string searchFilter);

        Task<LicensePlateLookupResultGroup[]> LookupLicensePlatesAsync(LicensePlateLookupGroup[] licensePlateLookups);

        /// <summary>
        /// This overload takes plain plate strings and returns one flat result array. The other
        /// overload takes lookup groups and returns result groups.
        /// </summary>
        Task<LookupLicensePlateResult[]> LookupLicensePlatesAsync(string[] licensePlates);

        Task<LicensePlateInfo[]> GetLicensePlatesAsync(Guid listId, int startIndex, int count, string searchFilter);

        Task<LookupLicensePlateResult> GetUnlistedMatchListAsync();
    }
}
