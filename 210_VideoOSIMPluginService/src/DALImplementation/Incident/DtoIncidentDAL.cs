/*
 * Connects incident records to the web API by handing each create, delete, read, list and update
 * call to the generic DtoObjectBaseDAL base, which is built with the "api/Incident" path and the
 * injected URI provider, client and user. Besides that forwarding, the class supplies the
 * localized failure texts the base reads through its overridden message properties. It also
 * overrides the two time-conversion hooks so that six incident date fields are converted together
 * with whatever the base converts. The sync and async forms of each operation reach the same base
 * implementation and keep no state of their own.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Incident;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Common.Service.Interfaces.Incident;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.Service.DALImplementation.Common;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.Uris.IM;

namespace VideoOS.IM.Plugin.Service.DALImplementation.Incident
{
    /// <summary>
    /// Sealed and internal, so callers reach it only through IDtoIncidentDAL; the four generic
    /// arguments fix the key as long, the single-item reply as DtoIncidentResponse and the
    /// multi-item reply as DtoIncidentListResponse.
    /// </summary>
    internal sealed class DtoIncidentDAL : DtoObjectBaseDAL<long,
            DtoIncident,
            DtoIncidentResponse,
            DtoIncidentListResponse>,
        IDtoIncidentDAL
    {
        /// <summary>
        /// Only the resource path "api/Incident" is specific to this class; the three dependencies
        /// go to the base unchanged, and the NotNull marks are annotations with no check made here.
        /// </summary>
        public DtoIncidentDAL(
            [NotNull] IWebApiUriProvider webApiUriProvider,
            [NotNull] IWebApiClient webApiClient,
            [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
            : base(webApiUriProvider, "api/Incident", webApiClient, dtoCalbeviaUser)
        {
        }


        #region IDtoIncidentDAL Members


        /// <summary>
        /// The base prefix matters: an unqualified Create(inObject) would bind to this same method
        /// and recurse without end, and the same holds for every forwarding member below.
        /// </summary>
        public DtoIncidentResponse Create(DtoIncident inObject)
        {
            return base.Create(inObject);
        }

        /// <summary>
        /// Awaits the base task, so exceptions and cancellation surface to the caller; when no
        /// token is passed, default means the call cannot be cancelled.
        /// </summary>
        public async Task<DtoIncidentResponse> CreateAsync(DtoIncident inObject,
            CancellationToken cancellationToken = default)
        {
            return await base.CreateAsync(inObject, cancellationToken);
        }

        /// <summary>
        /// Create has its own message, while delete and update share the refresh-prompting text
        /// below.
        /// </summary>
        protected override string CreateErrorMessage => Strings.CannotCreateIncidentProject;


        public DtoIncidentResponse Delete(long inObjectId)
        {
            return base.Delete(inObjectId);
        }

        public async Task<DtoIncidentResponse> DeleteAsync(long inObjectId, CancellationToken cancellationToken = default)
        {
            return await base.DeleteAsync(inObjectId, cancellationToken);
        }

        protected override string DeleteErrorMessage => Strings.CannotPerformThisActionRefresh;


        /// <summary>
        /// A HashSet means an id listed twice reaches the base only once, e.g. {5, 5, 7} arrives as
        /// two ids.
        /// </summary>
        public async Task<DtoIncidentListResponse> DeleteRangeAsync([NotNull] HashSet<long> inObjectIds,
            CancellationToken cancellationToken = default)
        {
            return await base.DeleteRangeAsync(inObjectIds, cancellationToken);
        }


        public DtoIncidentResponse Get(long inId)
        {
            return base.Get(inId);
        }

        public async Task<DtoIncidentResponse> GetAsync(long inId, CancellationToken cancellationToken = default)
        {
            return await base.GetAsync(inId, cancellationToken);
        }

        /// <summary>
        /// Get and GetList supply an empty string instead of a localized text, so they give no
        /// incident-specific wording on failure.
        /// </summary>
        protected override string GetErrorMessage => string.Empty;


        /// <summary>
        /// A null paging argument is the default and is passed to the base as null; any paging
        /// applied then is up to the base.
        /// </summary>
        public DtoIncidentListResponse GetList(DtoPaging inPaging = null)
        {
            return base.GetList(inPaging);
        }

        public async Task<DtoIncidentListResponse> GetListAsync(DtoPaging inPaging = null, CancellationToken cancellationToken = default)
        {
            return await base.GetListAsync(inPaging, cancellationToken);
        }

        protected override string GetListErrorMessage => string.Empty;


        public DtoIncidentResponse Update(DtoIncident inObject)
        {
            return base.Update(inObject);
        }

        public async Task<DtoIncidentResponse> UpdateAsync(DtoIncident inObject,
            CancellationToken cancellationToken = default)
        {
            return await base.UpdateAsync(inObject, cancellationToken);
        }

        protected override string UpdateErrorMessage => Strings.CannotPerformThisActionRefresh;


        /// <summary>
        /// The base conversion runs first, so fields shared by all entities are converted before
        /// the incident-specific ones.
        /// </summary>
        protected override void ConvertAllTimesFromLocalToUtc(ADtoBaseEntity inDtoObject)
        {
            base.ConvertAllTimesFromLocalToUtc(inDtoObject);

            // The as-cast yields null both for a null argument and for an entity of another type;
            // either way only the base conversion takes effect.
            var incident = inDtoObject as DtoIncident;
            if (incident == null)
                return;

            // All six date fields are reassigned from the converted value, so a field added to
            // DtoIncident is not converted unless it is listed here and in the reverse method.
            incident.Start = incident.Start.ConvertLocalToUtcTime();
            incident.End = incident.End.ConvertLocalToUtcTime();
            incident.Date = incident.Date.ConvertLocalToUtcTime();
            incident.ExtPropDateTime1 = incident.ExtPropDateTime1.ConvertLocalToUtcTime();
            incident.ExtPropDateTime2 = incident.ExtPropDateTime2.ConvertLocalToUtcTime();
            incident.ExtPropDateTime3 = incident.ExtPropDateTime3.ConvertLocalToUtcTime();
        }

        /// <summary>
        /// Mirrors the method above field for field, using the UTC-to-local conversion and the same
        /// base-first order and type guard.
        /// </summary>
        protected override void ConvertAllTimesFromUtcToLocal(ADtoBaseEntity inDtoObject)
        {
            base.ConvertAllTimesFromUtcToLocal(inDtoObject);

            var incident = inDtoObject as DtoIncident;
            if (incident == null)
                return;

            incident.Start = incident.Start.ConvertUtcToLocalTime();
            incident.End = incident.End.ConvertUtcToLocalTime();
            incident.Date = incident.Date.ConvertUtcToLocalTime();
            incident.ExtPropDateTime1 = incident.ExtPropDateTime1.ConvertUtcToLocalTime();
            incident.ExtPropDateTime2 = incident.ExtPropDateTime2.ConvertUtcToLocalTime();
            incident.ExtPropDateTime3 = incident.ExtPropDateTime3.ConvertUtcToLocalTime();
        }


        #endregion IDtoIncidentDAL Members
    }
}
