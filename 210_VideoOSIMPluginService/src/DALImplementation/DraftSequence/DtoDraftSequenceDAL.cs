/*
 * Gives the plugin create, read, list, update and delete access to draft sequences by forwarding
 * every public call to the generic DtoObjectBaseDAL, which is closed over a long key and the draft
 * sequence entity, single-response and list-response types. The constructor fixes the route
 * segment and hands it to the base together with the URI provider, web client and user; the class
 * keeps no state of its own. Each operation comes in a blocking form and a cancellable task-based
 * form. The only behaviour chosen here is the error-message overrides: create has its own resource
 * text, delete and update share a general one, and get and list return empty strings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DraftSequence;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.DraftSequence;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Common.Service.Interfaces.DraftSequence;
using VideoOS.IM.Plugin.Service.DALImplementation.Common;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.Uris.IM;
using VideoOS.IM.Plugin.Localization.Resources;

namespace VideoOS.IM.Plugin.Service.DALImplementation.DraftSequence
{
    /// <summary>
    /// Data Access Layer communication implementation for <see cref="DtoDraftSequence">DtoDraftSequence</see>
    /// </summary>
    internal sealed class DtoDraftSequenceDAL : DtoObjectBaseDAL<long, DtoDraftSequence, DtoDraftSequenceResponse, DtoDraftSequenceListResponse>, IDtoDraftSequenceDAL
    {
        #region Constructors

        /// <summary>
        /// The constructor adds only the fixed route "api/DraftSequence"; the three dependencies go
        /// to the base unchanged.
        /// </summary>
        public DtoDraftSequenceDAL([NotNull] IWebApiUriProvider webApiUriProvider, [NotNull] IWebApiClient webApiClient, [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
            : base(webApiUriProvider, "api/DraftSequence", webApiClient, dtoCalbeviaUser) { }

        #endregion

        #region Inherited

        #region Create

        public DtoDraftSequenceResponse Create(DtoDraftSequence inObject)
        {
            // The base prefix is required: this class declares a Create with the same signature,
            // so an unqualified call would bind to this method and recurse until the stack
            // overflows.
            return base.Create(inObject);
        }

        /// <inheritdoc/>
        public async Task<DtoDraftSequenceResponse> CreateAsync(DtoDraftSequence inObject, CancellationToken cancellationToken = default)
        {
            return await base.CreateAsync(inObject, cancellationToken);
        }
        /// <summary>
        /// A failed create uses a message specific to adding a sequence, unlike delete and update.
        /// </summary>
        protected override string CreateErrorMessage => Strings.CannotAddSequence;

        #endregion

        #region Delete


        public DtoDraftSequenceResponse Delete(long inObjectId)
        {
            return base.Delete(inObjectId);
        }

        /// <inheritdoc/>
        public async Task<DtoDraftSequenceResponse> DeleteAsync(long inObjectId, CancellationToken cancellationToken = default)
        {
            return await base.DeleteAsync(inObjectId, cancellationToken);
        }
        protected override string DeleteErrorMessage => Strings.CannotPerformThisAction;

        /// <inheritdoc/>
        public async Task<DtoDraftSequenceListResponse> DeleteRangeAsync([NotNull] HashSet<long> inObjectIds, CancellationToken cancellationToken = default)
        {
            // Because the ids arrive in a HashSet, each id reaches the base at most once, however
            // the caller filled the set.
            return await base.DeleteRangeAsync(inObjectIds, cancellationToken);
        }

        #endregion

        #region Get

        /// <inheritdoc/>
        public DtoDraftSequenceResponse Get(long inId)
        {
            return base.Get(inId);
        }

        /// <inheritdoc/>
        public async Task<DtoDraftSequenceResponse> GetAsync(long inId, CancellationToken cancellationToken = default)
        {
            return await base.GetAsync(inId, cancellationToken);
        }
        /// <summary>
        /// Get and list override with an empty string rather than a resource text.
        /// </summary>
        protected override string GetErrorMessage => "";

        #endregion

        #region GetList

        /// <inheritdoc/>
        public DtoDraftSequenceListResponse GetList(DtoPaging inPaging = null)
        {
            // A null paging argument, the default, is passed to the base unchanged, and the base
            // decides how it is treated.
            return base.GetList(inPaging);
        }

        /// <inheritdoc/>
        public async Task<DtoDraftSequenceListResponse> GetListAsync(DtoPaging inPaging = null, CancellationToken cancellationToken = default)
        {
            return await base.GetListAsync(inPaging, cancellationToken);
        }

        protected override string GetListErrorMessage => "";

        #endregion

        #region Update

        public DtoDraftSequenceResponse Update(DtoDraftSequence inObject)
        {
            return base.Update(inObject);
        }

        /// <inheritdoc/>
        public async Task<DtoDraftSequenceResponse> UpdateAsync(DtoDraftSequence inObject, CancellationToken cancellationToken = default)
        {
            // The caller's token is forwarded so cancelling it reaches the base update call.
            return await base.UpdateAsync(inObject, cancellationToken);
        }
        protected override string UpdateErrorMessage => Strings.CannotPerformThisAction;
        #endregion

        #endregion
    }
}
