/*
 * Exposes incident comment records through the web API by forwarding every CRUD and list call,
 * sync and async, to DtoObjectBaseDAL, built with the "api/IncidentComment" path. Its own work is
 * to supply the failure texts: the save-comment text for create and update, the generic action
 * text for delete, and empty strings for reads. It declares no time-conversion overrides, so
 * comments get only the base conversion behaviour. Its list type is
 * DtoIncidentEvidenceListResponse, which every list and range-delete method returns.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentComment;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Common.Service.Interfaces.IncidentComment;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.Service.DALImplementation.Common;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.Uris.IM;

namespace VideoOS.IM.Plugin.Service.DALImplementation.IncidentComment
{
    /// <summary>
    /// The fourth generic argument is DtoIncidentEvidenceListResponse, so GetList, GetListAsync and
    /// DeleteRangeAsync all return that type rather than a comment-named list type.
    /// </summary>
    internal sealed class DtoIncidentCommentDAL : DtoObjectBaseDAL<long,
            DtoIncidentComment,
            DtoIncidentCommentResponse,
            DtoIncidentEvidenceListResponse>,
        IDtoIncidentCommentDAL
    {
        /// <summary>
        /// Passes "api/IncidentComment" and the three dependencies to the base; nothing else is
        /// configured here.
        /// </summary>
        public DtoIncidentCommentDAL(
            [NotNull] IWebApiUriProvider webApiUriProvider,
            [NotNull] IWebApiClient webApiClient,
            [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
            : base(webApiUriProvider, "api/IncidentComment", webApiClient, dtoCalbeviaUser)
        {
        }


        #region IDtoIncidentCommentDAL Members


        /// <summary>
        /// The base prefix keeps the call from binding back to this method and recursing.
        /// </summary>
        public DtoIncidentCommentResponse Create(DtoIncidentComment inObject)
        {
            return base.Create(inObject);
        }

        public async Task<DtoIncidentCommentResponse> CreateAsync(DtoIncidentComment inObject,
            CancellationToken cancellationToken = default)
        {
            return await base.CreateAsync(inObject, cancellationToken);
        }

        /// <summary>
        /// Shared with update, so both save paths report the same comment failure text.
        /// </summary>
        protected override string CreateErrorMessage => Strings.CannotSaveComment;


        public DtoIncidentCommentResponse Delete(long inObjectId)
        {
            return base.Delete(inObjectId);
        }

        public async Task<DtoIncidentCommentResponse> DeleteAsync(long inObjectId, CancellationToken cancellationToken = default)
        {
            return await base.DeleteAsync(inObjectId, cancellationToken);
        }

        /// <summary>
        /// Delete uses the plain action text without the refresh prompt the incident DAL uses.
        /// </summary>
        protected override string DeleteErrorMessage => Strings.CannotPerformThisAction;


        /// <summary>
        /// Returns the list response type, not a single comment; the HashSet removes repeated ids
        /// before forwarding.
        /// </summary>
        public async Task<DtoIncidentEvidenceListResponse> DeleteRangeAsync([NotNull] HashSet<long> inObjectIds,
            CancellationToken cancellationToken = default)
        {
            return await base.DeleteRangeAsync(inObjectIds, cancellationToken);
        }


        public DtoIncidentCommentResponse Get(long inId)
        {
            return base.Get(inId);
        }

        public async Task<DtoIncidentCommentResponse> GetAsync(long inId, CancellationToken cancellationToken = default)
        {
            return await base.GetAsync(inId, cancellationToken);
        }

        /// <summary>
        /// Reads use empty strings in place of a comment-specific message.
        /// </summary>
        protected override string GetErrorMessage => string.Empty;


        public DtoIncidentEvidenceListResponse GetList(DtoPaging inPaging = null)
        {
            return base.GetList(inPaging);
        }

        /// <summary>
        /// Null paging is the default and goes to the base unchanged, as does the token.
        /// </summary>
        public async Task<DtoIncidentEvidenceListResponse> GetListAsync(DtoPaging inPaging = null, CancellationToken cancellationToken = default)
        {
            return await base.GetListAsync(inPaging, cancellationToken);
        }

        protected override string GetListErrorMessage => string.Empty;


        public DtoIncidentCommentResponse Update(DtoIncidentComment inObject)
        {
            return base.Update(inObject);
        }

        /// <summary>
        /// Awaits the base update; without a token the call cannot be cancelled.
        /// </summary>
        public async Task<DtoIncidentCommentResponse> UpdateAsync(DtoIncidentComment inObject,
            CancellationToken cancellationToken = default)
        {
            return await base.UpdateAsync(inObject, cancellationToken);
        }

        protected override string UpdateErrorMessage => Strings.CannotSaveComment;


        #endregion IDtoIncidentCommentDAL Members
    }
}
