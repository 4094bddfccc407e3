/*
 * Declares the asynchronous server requests for creating, updating, searching and deleting
 * evidence locks, and for managing restricted media, both recorded ranges and live mode. Every
 * method names the target server by its id first, so a caller working with several servers chooses
 * one per call. Results come back as tasks, which leaves the threading to the implementation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// The evidence lock (marked data) and restricted media requests of the desktop client's server command controller,
    /// for components that do not know the application.
    /// </summary>
    public interface IServerCommandController
    {
        Task<MarkedDataResult> MarkedDataCreateAsync(Guid serverId, Guid markedDataId, IEnumerable<Guid> deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        /// <summary>
        /// Has the same parameter list as MarkedDataCreateAsync, so every field must be supplied on
        /// update, the device list included.
        /// </summary>
        Task<MarkedDataResult> MarkedDataUpdateAsync(Guid serverId, Guid markedDataId, IEnumerable<Guid> deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        /// <summary>
        /// Takes several ids at once and returns an array of results rather than a single one.
        /// </summary>
        Task<MarkedDataResult[]> MarkedDataDeleteAsync(Guid serverId, IEnumerable<Guid> markedDataIds);

        /// <summary>
        /// Filters by device, text, users, three time windows and a retention-expiry window;
        /// pageIndex and pageSize select one page of the matches, ordered by sortOrder and
        /// sortAscending.
        /// </summary>
        Task<IEnumerable<MarkedData>> MarkedDataSearchAsync(Guid serverId, IEnumerable<Guid> deviceIds, string searchText, IEnumerable<string> users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);

        Task<MarkedData> MarkedDataGetAsync(Guid serverId, Guid markedDataId);

        Task<MarkedDataReference> MarkedDataGetNewReferenceAsync(Guid serverId, IEnumerable<Guid> deviceIds, bool live);

        Task<RestrictedMediaResult> RestrictedMediaCreateAsync(Guid serverId, Guid restrictedMediaID, IEnumerable<Guid> deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd);

        Task<ReadOnlyCollection<RestrictedMedia>> RestrictedMediaQueryAllAsync(Guid serverId);

        /// <summary>
        /// Unlike MarkedDataUpdateAsync, device changes are given as two separate lists: devices to
        /// add and devices to remove.
        /// </summary>
        Task<RestrictedMediaResult> RestrictedMediaUpdateAsync(Guid serverId, Guid restrictedMediaId, IEnumerable<Guid> devicesToAdd, IEnumerable<Guid> devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd);

        Task<RestrictedMediaResult> RestrictedMediaDeleteAsync(Guid serverId, Guid restrictedMediaId);

        Task<RestrictedMediaLiveResult> RestrictedMediaLiveModeEnterAsync(Guid serverId, IEnumerable<Guid> devices, DateTime timeStart);

        /// <summary>
        /// Leaving live mode takes a header, a description and a time range, the same fields
        /// RestrictedMediaCreateAsync takes, together with the restricted media id.
        /// </summary>
        Task<RestrictedMediaResult> RestrictedMediaLiveModeExitAsync(Guid serverId, Guid restrictedMediaId, IEnumerable<Guid> devices, string header, string description, DateTime timeStart, DateTime timeEnd);

        Task<ReadOnlyCollection<RestrictedMediaLive>> RestrictedMediaLiveQueryAllAsync(Guid serverId);

        Task<RestrictedMediaLiveResult> RestrictedMediaLiveUpdateAsync(Guid serverId, IEnumerable<Guid> devices, DateTime timeStart);

        Task<RestrictedMediaLiveResult> RestrictedMediaLiveDeleteAsync(Guid serverId, IEnumerable<Guid> devices);
    }
}
