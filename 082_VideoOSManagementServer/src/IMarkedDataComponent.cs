/*
 * Disposable contract for marked data and bookmarks: create, update and delete, searches, expiry
 * and per-recorder queries. Create, update and delete each take a sessionId and return a Guid
 * array, while UpdateMarkedDataSizes changes sticker sizes on their own. Unlike the service
 * contract's long flat parameter lists, its searches take parameter objects. The role-scoped forms
 * also take roleIds, and the no-device-filter search is among them.
 */
using System;
using System.Collections.Generic;

using VideoOS.Management.Common;
using VideoOS.Common.Integration;

namespace VideoOS.Management.Server
{
    interface IMarkedDataComponent : IDisposable
    {
        /// <summary>
        /// Retention is described by four values together: an OptionType, an int unit count, an
        /// expiry DateTime and a long size. Creation also records a userName, which update does not
        /// take.
        /// </summary>
        Guid[] CreateMarkedData(Guid id, string[] deviceIds, string reference, string userName, string header, string description, MarkedDataDefinitions.MarkedDataTypes markedDataType, DateTime startTime, DateTime tagTime, DateTime endTime, OptionType retentionType, int retentionUnits, DateTime retentionExpire, long retentionSize, Guid sessionId);

        /// <summary>
        /// Update takes sticker sizes with the rest of the record. UpdateMarkedDataSizes below
        /// changes only the sizes for a given id.
        /// </summary>
        Guid[] UpdateMarkedData(Guid markedDataId, string[] deviceIds, string reference, string header, string description, DateTime startTime, DateTime tagTime, DateTime endTime, OptionType retentionType, int retentionUnits, DateTime retentionExpire, long retentionSize, IEnumerable<StickerSize2> stickerSizes, Guid sessionId);

        void UpdateMarkedDataSizes(Guid markedDataId, IEnumerable<StickerSize2> stickerSizes);

        Guid[] DeleteMarkedData(Guid markedDataId, Guid sessionId);

        void DeleteBookmarksByDeviceIdBeforeTime(MediaStatusEntry mediaStatus);

        MarkedDataDataContract[] QueryBookmarksSearchDeviceFilter(BookmarkSearchParametersDeviceFilter searchParameters);

        MarkedDataDataContract[] QueryBookmarksSearchNoDeviceFilter(string[] roleIds, BookmarkSearchParametersNoDeviceFilter searchParameters);

        /// <summary>
        /// Takes no role ids, unlike the search methods that take roleIds, and uses a string id
        /// rather than a Guid.
        /// </summary>
        MarkedDataDataContract QueryMarkedDataItemNoSecurity(string markedDataId);

        MarkedDataDataContract[] QueryMarkedDataSearch(string[] roleIds, MarkedDataSearchParams searchParams);

        /// <summary>
        /// Takes no arguments, so what counts as expired is decided inside the implementation.
        /// </summary>
        MarkedDataDataContract[] QueryExpiredMarkedData();

        /// <summary>
        /// Returns an int for a named counter, so callers can keep several independent sequences by
        /// name.
        /// </summary>
        int NextSequenceCounterValue(string counterName);

        MarkedDataDataContract[] QueryRecordingServerMarkedData(string recordingServerId);

        /// <summary>
        /// Returns only a bool for a recorder id, without the records it is based on.
        /// </summary>
        bool RecorderHasLockedDeviceDataDistributions(string recorderId);

        string[] QueryOldSchemeRecordingServers();

    }
}
