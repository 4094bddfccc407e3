/*
 * Gives incident call records the same web API access as the other incident DALs: each CRUD and
 * list operation, sync or async, is forwarded to DtoObjectBaseDAL, which is built with the
 * "api/IncidentCall" path. The class fills in the failure messages the base asks for, using the
 * save-call text for both create and update. It also overrides both time-conversion hooks to
 * convert the Arrived, Called and Departed fields in addition to the base conversion. No state is
 * held here beyond what the base constructor keeps.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentCall;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Common.Service.Interfaces.IncidentCall;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.Service.DALImplementation.Common;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.Uris.IM;

namespace VideoOS.IM.Plugin.Service.DALImplementation.IncidentCall
{
    /// <summary>
    /// Internal and sealed; the generic arguments bind the key to long and the replies to
    /// DtoIncidentCallResponse for one item and DtoIncidentCallListResponse for several.
    /// </summary>
    internal sealed class DtoIncidentCallDAL : DtoObjectBaseDAL<long,
            DtoIncidentCall,
            DtoIncidentCallResponse,
            DtoIncidentCallListResponse>,
        IDtoIncidentCallDAL
    {
        /// <summary>
        /// "api/IncidentCall" is the only value set here; the injected dependencies go straight to
        /// the base.
        /// </summary>
        public DtoIncidentCallDAL(
            [NotNull] IWebApiUriProvider webApiUriProvider,
            [NotNull] IWebApiClient webApiClient,
            [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
            : base(webApiUriProvider, "api/IncidentCall", webApiClient, dtoCalbeviaUser)
        {
        }


        #region IDtoIncidentCallDAL Members


        /// <summary>
        /// Forwards with an explicit base prefix, since an unqualified call would resolve to this
        /// method and loop.
        /// </summary>
        public DtoIncidentCallResponse Create(DtoIncidentCall inObject)
        {
            return base.Create(inObject);
        }

        /// <summary>
        /// The optional token defaults to none, so callers that omit it get a call that cannot be
        /// cancelled.
        /// </summary>
        public async Task<DtoIncidentCallResponse> CreateAsync(DtoIncidentCall inObject,
            CancellationToken cancellationToken = default)
        {
            return await base.CreateAsync(inObject, cancellationToken);
        }

        /// <summary>
        /// Create and update both report the save-call text, so a user sees the same message
        /// whether the call was new or edited.
        /// </summary>
        protected override string CreateErrorMessage => Strings.CannotSaveCall;


        public DtoIncidentCallResponse Delete(long inObjectId)
        {
            return base.Delete(inObjectId);
        }

        public async Task<DtoIncidentCallResponse> DeleteAsync(long inObjectId, CancellationToken cancellationToken = default)
        {
            return await base.DeleteAsync(inObjectId, cancellationToken);
        }

        /// <summary>
        /// Delete has no specific message for calls, unlike the incident and sequence DALs.
        /// </summary>
        protected override string DeleteErrorMessage => string.Empty;


        /// <summary>
        /// HashSet input collapses repeated ids before the base sees them.
        /// </summary>
        public async Task<DtoIncidentCallListResponse> DeleteRangeAsync([NotNull] HashSet<long> inObjectIds,
            CancellationToken cancellationToken = default)
        {
            return await base.DeleteRangeAsync(inObjectIds, cancellationToken);
        }


        public DtoIncidentCallResponse Get(long inId)
        {
            return base.Get(inId);
        }

        public async Task<DtoIncidentCallResponse> GetAsync(long inId, CancellationToken cancellationToken = default)
        {
            return await base.GetAsync(inId, cancellationToken);
        }

        protected override string GetErrorMessage => string.Empty;


        public DtoIncidentCallListResponse GetList(DtoPaging inPaging = null)
        {
            return base.GetList(inPaging);
        }

        /// <summary>
        /// A null paging argument is passed unchanged to the base.
        /// </summary>
        public async Task<DtoIncidentCallListResponse> GetListAsync(DtoPaging inPaging = null, CancellationToken cancellationToken = default)
        {
            return await base.GetListAsync(inPaging, cancellationToken);
        }

        protected override string GetListErrorMessage => string.Empty;


        public DtoIncidentCallResponse Update(DtoIncidentCall inObject)
        {
            return base.Update(inObject);
        }

        public async Task<DtoIncidentCallResponse> UpdateAsync(DtoIncidentCall inObject,
            CancellationToken cancellationToken = default)
        {
            return await base.UpdateAsync(inObject, cancellationToken);
        }

        protected override string UpdateErrorMessage => Strings.CannotSaveCall;

        #endregion IDtoIncidentCallDAL Members


        /// <summary>
        /// Runs after the interface region but takes part in the same flow; base fields are
        /// converted before the three call timestamps.
        /// </summary>
        protected override void ConvertAllTimesFromLocalToUtc(ADtoBaseEntity inDtoObject)
        {
            base.ConvertAllTimesFromLocalToUtc(inDtoObject);

            // A null argument or another entity type stops after the base step, leaving no call
            // fields to convert.
            var incidentCall = inDtoObject as DtoIncidentCall;
            if (incidentCall == null)
                return;

            // Each of the three timestamps is replaced by its converted value; a new time field on
            // DtoIncidentCall needs adding here and in the reverse method.
            incidentCall.Arrived = incidentCall.Arrived.ConvertLocalToUtcTime();
            incidentCall.Called = incidentCall.Called.ConvertLocalToUtcTime();
            incidentCall.Departed = incidentCall.Departed.ConvertLocalToUtcTime();
        }

        /// <summary>
        /// Reverse of the hook above, with the same order and guard, so both directions touch the
        /// same three fields.
        /// </summary>
        protected override void ConvertAllTimesFromUtcToLocal(ADtoBaseEntity inDtoObject)
        {
            base.ConvertAllTimesFromUtcToLocal(inDtoObject);

            var incidentCall = inDtoObject as DtoIncidentCall;
            if (incidentCall == null)
                return;

            incidentCall.Arrived = incidentCall.Arrived.ConvertUtcToLocalTime();
            incidentCall.Called = incidentCall.Called.ConvertUtcToLocalTime();
            incidentCall.Departed = incidentCall.Departed.ConvertUtcToLocalTime();
        }
    }
}
