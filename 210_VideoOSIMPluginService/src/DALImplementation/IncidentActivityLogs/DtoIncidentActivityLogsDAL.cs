/*
 * Provides access to incident activity logs over the "api/IncidentActivityLog" route through the
 * generic DtoObjectBaseDAL, keyed by long. Create, get and list forward to the base, while every
 * delete and update method throws NotImplementedException, so through this class log entries can
 * be added and read but never changed or removed. It also overrides the two time-conversion hooks
 * of the base. Each hook first runs the base conversion and then converts the entry's own
 * TimeOfActivityLog field, but only when the object is an activity log. All error-message
 * overrides return empty strings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentActivityLog;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Common.Service.Interfaces.IncidentActivityLog;
using VideoOS.IM.Plugin.Service.DALImplementation.Common;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.Uris.IM;

namespace VideoOS.IM.Plugin.Service.DALImplementation.IncidentActivityLogs
{
    /// <summary>
    /// Data Access Layer communication implementation for <see cref="DtoIncidentActivityLog">DtoIncidentActivityLog</see>
    /// </summary>
    internal sealed class DtoIncidentActivityLogsDAL : DtoObjectBaseDAL<long, DtoIncidentActivityLog, DtoIncidentActivityLogResponse, DtoIncidentActivityLogListResponse>, IDtoIncidentActivityLogDAL
    {
        #region Constructors

        /// <summary>
        /// The constructor passes the fixed route and the three dependencies to the base; the class
        /// stores nothing itself.
        /// </summary>
        public DtoIncidentActivityLogsDAL([NotNull] IWebApiUriProvider webApiUriProvider, [NotNull] IWebApiClient webApiClient, [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
            : base(webApiUriProvider, "api/IncidentActivityLog", webApiClient, dtoCalbeviaUser) { }

        #endregion

        #region Inherited

        #region Create

        public DtoIncidentActivityLogResponse Create(DtoIncidentActivityLog inObject)
        {
            // Create is one of the three operations that really reach the base, qualified with
            // base so it does not call itself.
            return base.Create(inObject);
        }

        /// <inheritdoc/>
        public async Task<DtoIncidentActivityLogResponse> CreateAsync(DtoIncidentActivityLog inObject, CancellationToken cancellationToken = default)
        {
            return await base.CreateAsync(inObject, cancellationToken);
        }
        protected override string CreateErrorMessage => "";

        #endregion



        #region Delete

        public DtoIncidentActivityLogResponse Delete(long inObjectId)
        {
            // The blocking delete throws at once for any id, so no request is built for it.
            throw new NotImplementedException("Activity Logs cannot be deleted");
        }

        /// <inheritdoc/>
        public Task<DtoIncidentActivityLogResponse> DeleteAsync(long inObjectId, CancellationToken cancellationToken = default)
        {
            // This method is not marked async, so the exception is thrown as soon as it is called,
            // before any Task exists; a caller who only inspects the returned task never gets the
            // chance.
            throw new NotImplementedException("Activity Logs cannot be deleted");
        }
        protected override string DeleteErrorMessage => "";

        /// <inheritdoc/>
        public Task<DtoIncidentActivityLogListResponse> DeleteRangeAsync(HashSet<long> inObjectIds, CancellationToken cancellationToken = default)
        {
            // The set delete throws for every input, including an empty set, and it is thrown
            // directly rather than inside the returned task.
            throw new NotImplementedException("Activity Logs cannot be deleted");
        }

        #endregion

        #region Get

        public DtoIncidentActivityLogResponse Get(long inId)
        {
            return base.Get(inId);
        }

        /// <inheritdoc/>
        public async Task<DtoIncidentActivityLogResponse> GetAsync(long inId, CancellationToken cancellationToken = default)
        {
            return await base.GetAsync(inId, cancellationToken);
        }
        protected override string GetErrorMessage => "";

        #endregion

        #region GetList
        public DtoIncidentActivityLogListResponse GetList(DtoPaging inPaging = null)
        {
            // A null paging argument, the default, is forwarded unchanged, and the base decides
            // its meaning.
            return base.GetList(inPaging);
        }

        /// <inheritdoc/>
        public async Task<DtoIncidentActivityLogListResponse> GetListAsync(DtoPaging inPaging = null, CancellationToken cancellationToken = default)
        {
            return await base.GetListAsync(inPaging, cancellationToken);
        }

        protected override string GetListErrorMessage => "";

        #endregion


        #region Update

        public DtoIncidentActivityLogResponse Update(DtoIncidentActivityLog inObject)
        {
            // Update is refused in the same way as delete; both forms throw without contacting the
            // base.
            throw new NotImplementedException("Activity Logs cannot be updated");
        }

        /// <inheritdoc/>
        public Task<DtoIncidentActivityLogResponse> UpdateAsync(DtoIncidentActivityLog inObject, CancellationToken cancellationToken = default)
        {
            // Like the async deletes, this throws synchronously at call time, not as a faulted
            // task.
            throw new NotImplementedException("Activity Logs cannot be updated");
        }
        protected override string UpdateErrorMessage => "";

        #endregion

        #region Conversion Methods
        /// <summary>
        /// The base conversion runs first; the activity-log-specific field is converted only after
        /// it.
        /// </summary>
        protected override void ConvertAllTimesFromLocalToUtc(ADtoBaseEntity inDtoObject)
        {
            base.ConvertAllTimesFromLocalToUtc(inDtoObject);
            // The pattern match limits the extra step to activity log objects; any other
            // ADtoBaseEntity gets only the base conversion.
            if (inDtoObject is DtoIncidentActivityLog incidentActivityLog)
            {
                // The converted value is written back to the field; without the assignment the
                // result of the call would be discarded and the field left as it was.
                incidentActivityLog.TimeOfActivityLog = incidentActivityLog.TimeOfActivityLog.ConvertLocalToUtcTime();
            }
        }

        /// <summary>
        /// This mirrors the local-to-UTC hook in reverse, with the same order: base conversion,
        /// then TimeOfActivityLog.
        /// </summary>
        protected override void ConvertAllTimesFromUtcToLocal(ADtoBaseEntity inDtoObject)
        {
            base.ConvertAllTimesFromUtcToLocal(inDtoObject);
            if (inDtoObject is DtoIncidentActivityLog incidentActivityLog)
            {
                // The result is again assigned back, so the field holds the converted value when
                // this method returns.
                incidentActivityLog.TimeOfActivityLog = incidentActivityLog.TimeOfActivityLog.ConvertUtcToLocalTime();
            }
        }

        #endregion

        #endregion
    }
}
