/*
 * Defines the internal contract for an evidence lock client. It is set up with login settings and
 * a debug-log flag and shut down with Close. It offers get, create, update, delete and a paged
 * search. EvidenceLockGetNewReference takes no arguments, unlike the bookmark reference call.
 */
using System;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Proxy.EvidenceLockApi
{
    internal interface IEvidenceLockApiClient
    {
        void Initialize(LoginSettings loginSettings, bool debugLog);
        void Close();
        EvidenceLockDataModel EvidenceLockGet(Guid evidenceLockId);
        string EvidenceLockGetNewReference();
        /// <summary>
        /// retentionUnits and retentionType are optional and default to 0 and null. retentionExpire
        /// has no default.
        /// </summary>
        EvidenceLockDataModel EvidenceLockCreate(Guid evidenceLockId, Guid[] deviceIds, DateTime startTime,
            DateTime tagTime, DateTime endTime, string reference, string header, string description,
            DateTime retentionExpire, int retentionUnits = 0, string retentionType = default(string));
        void EvidenceLockDelete(Guid evidenceLockId);
        /// <summary>
        /// The retention arguments come in a different order than in create: units and type precede
        /// a nullable retentionExpire, and none of them is optional.
        /// </summary>
        void EvidenceLockUpdate(Guid evidenceLockId, Guid[] deviceIds, DateTime? startTime, DateTime? tagTime,
            DateTime? endTime, string reference, string header, string description,
            int retentionUnits, string retentionType, DateTime? retentionExpire);
        /// <summary>
        /// Results are paged by pageIndex and pageSize and ordered by sortOrder and sortAscending.
        /// The nullable time pairs bound the creation time, marked data, tag time and retention
        /// expiry.
        /// </summary>
        EvidenceLockDataModel[] EvidenceLockSearch(Guid[] deviceIds, string searchText,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerContains, string descriptionContains,
            string[] users, DateTime? createdFromTime, DateTime? createdToTime,
            DateTime? markedDataFromTime, DateTime? markedDataToTime, DateTime? tagTimeFromTime, DateTime? tagTimeToTime,
            DateTime? retentionExpireFrom, DateTime? retentionExpireTo,
            int pageIndex, int pageSize, string sortOrder, bool sortAscending);
    }
}
