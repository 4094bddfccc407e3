/*
 * Gives incident sequence records web API access by forwarding every CRUD and list call, sync or
 * async, to DtoObjectBaseDAL, built with the "api/IncidentSequence" path. The class supplies the
 * base's failure messages, using the add-sequence text for create and the generic action text for
 * delete and update. It overrides both time-conversion hooks to convert StartTime and EndTime
 * after the base conversion runs. The two hooks cover the same fields in the same order, so a
 * field converted one way is also converted back.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentSequence;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Common.Service.Interfaces.IncidentSequence;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.Service.DALImplementation.Common;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.Uris.IM;

namespace VideoOS.IM.Plugin.Service.DALImplementation.IncidentSequence
{
    /// <summary>
    /// Sealed and internal; the generic arguments fix a long key, DtoIncidentSequenceResponse for
    /// one item and DtoIncidentSequenceListResponse for lists.
    /// </summary>
    internal sealed class DtoIncidentSequenceDAL : DtoObjectBaseDAL<long,
            DtoIncidentSequence,
            DtoIncidentSequenceResponse,
            DtoIncidentSequenceListResponse>,
        IDtoIncidentSequenceDAL
    {
        /// <summary>
        /// Only the path "api/IncidentSequence" differs from the sibling DALs; the dependencies are
        /// handed to the base unchanged.
        /// </summary>
        public DtoIncidentSequenceDAL(
            [NotNull] IWebApiUriProvider webApiUriProvider,
            [NotNull] IWebApiClient webApiClient,
            [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
            : base(webApiUriProvider, "api/IncidentSequence", webApiClient, dtoCalbeviaUser)
        {
        }


        #region IDtoIncidentSequenceDAL Members


        /// <summary>
        /// Forwards with the base prefix; calling Create unqualified here would bind to this method
        /// and recurse.
        /// </summary>
        public DtoIncidentSequenceResponse Create(DtoIncidentSequence inObject)
        {
            return base.Create(inObject);
        }

        public async Task<DtoIncidentSequenceResponse> CreateAsync(DtoIncidentSequence inObject,
            CancellationToken cancellationToken = default)
        {
            return await base.CreateAsync(inObject, cancellationToken);
        }

        /// <summary>
        /// Create has its own add-sequence text; delete and update share the generic action text.
        /// </summary>
        protected override string CreateErrorMessage => Strings.CannotAddSequence;


        public DtoIncidentSequenceResponse Delete(long inObjectId)
        {
            return base.Delete(inObjectId);
        }

        public async Task<DtoIncidentSequenceResponse> DeleteAsync(long inObjectId, CancellationToken cancellationToken = default)
        {
            return await base.DeleteAsync(inObjectId, cancellationToken);
        }

        protected override string DeleteErrorMessage => Strings.CannotPerformThisAction;


        /// <summary>
        /// The HashSet parameter means each id is sent at most once, e.g. {3, 3} forwards a single
        /// id.
        /// </summary>
        public async Task<DtoIncidentSequenceListResponse> DeleteRangeAsync([NotNull] HashSet<long> inObjectIds,
            CancellationToken cancellationToken = default)
        {
            return await base.DeleteRangeAsync(inObjectIds, cancellationToken);
        }


        public DtoIncidentSequenceResponse Get(long inId)
        {
            return base.Get(inId);
        }

        public async Task<DtoIncidentSequenceResponse> GetAsync(long inId, CancellationToken cancellationToken = default)
        {
            return await base.GetAsync(inId, cancellationToken);
        }

        /// <summary>
        /// Empty strings for Get and GetList leave reads without a sequence-specific message.
        /// </summary>
        protected override string GetErrorMessage => string.Empty;


        public DtoIncidentSequenceListResponse GetList(DtoPaging inPaging = null)
        {
            return base.GetList(inPaging);
        }

        /// <summary>
        /// A null paging argument is passed to the base unchanged.
        /// </summary>
        public async Task<DtoIncidentSequenceListResponse> GetListAsync(DtoPaging inPaging = null, CancellationToken cancellationToken = default)
        {
            return await base.GetListAsync(inPaging, cancellationToken);
        }

        protected override string GetListErrorMessage => string.Empty;


        public DtoIncidentSequenceResponse Update(DtoIncidentSequence inObject)
        {
            return base.Update(inObject);
        }

        /// <summary>
        /// Awaited so failures and cancellation reach the caller; the default token cannot be
        /// cancelled.
        /// </summary>
        public async Task<DtoIncidentSequenceResponse> UpdateAsync(DtoIncidentSequence inObject,
            CancellationToken cancellationToken = default)
        {
            return await base.UpdateAsync(inObject, cancellationToken);
        }

        protected override string UpdateErrorMessage => Strings.CannotPerformThisAction;

        #endregion IDtoIncidentSequenceDAL Members


        /// <summary>
        /// Base conversion runs first, then the two sequence bounds, keeping the same order as the
        /// reverse hook.
        /// </summary>
        protected override void ConvertAllTimesFromLocalToUtc(ADtoBaseEntity inDtoObject)
        {
            base.ConvertAllTimesFromLocalToUtc(inDtoObject);

            // A null argument or a non-sequence entity stops after the base step.
            var incidentSequence = inDtoObject as DtoIncidentSequence;
            if (incidentSequence == null)
                return;

            // Both bounds are converted the same way, so StartTime and EndTime stay in the same
            // time basis as each other.
            incidentSequence.StartTime = incidentSequence.StartTime.ConvertLocalToUtcTime();
            incidentSequence.EndTime = incidentSequence.EndTime.ConvertLocalToUtcTime();
        }

        /// <summary>
        /// Mirrors the hook above with UTC-to-local conversion; a new time field on
        /// DtoIncidentSequence must be added to both hooks.
        /// </summary>
        protected override void ConvertAllTimesFromUtcToLocal(ADtoBaseEntity inDtoObject)
        {
            base.ConvertAllTimesFromUtcToLocal(inDtoObject);

            var incidentSequence = inDtoObject as DtoIncidentSequence;
            // Same guard as the forward direction: a null argument or another entity type gets
            // only the base conversion.
            if (incidentSequence == null)
                return;

            incidentSequence.StartTime = incidentSequence.StartTime.ConvertUtcToLocalTime();
            incidentSequence.EndTime = incidentSequence.EndTime.ConvertUtcToLocalTime();
        }
    }
}
