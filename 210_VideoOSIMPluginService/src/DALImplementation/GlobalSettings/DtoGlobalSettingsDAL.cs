/*
 * Connects the plugin to the "api/GlobalSettings" route through the generic DtoObjectBaseDAL,
 * keyed by long and typed with the global settings entity and its single and list response
 * classes. Every public operation (create, get, list, update, single delete and set delete) is a
 * one-line pass-through to the same-named base member, in a blocking form and an awaitable,
 * cancellable form. No fields or extra logic live here. All five error-message overrides return an
 * empty string, so no localized resource text is referenced.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.GlobalSettings;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.GlobalSettings;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Common.Service.Interfaces.GlobalSettings;
using VideoOS.IM.Plugin.Service.DALImplementation.Common;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.Uris.IM;

namespace VideoOS.IM.Plugin.Service.DALImplementation.GlobalSettings
{
    /// <summary>
    /// Data Access Layer communication implementation for <see cref="DtoGlobalSettings">DtoGlobalSettings</see>
    /// </summary>
    internal sealed class DtoGlobalSettingsDAL : DtoObjectBaseDAL<long, DtoGlobalSettings, DtoGlobalSettingsResponse, DtoGlobalSettingsListResponse>, IDtoGlobalSettingsDAL
    {
        #region Constructors

        /// <summary>
        /// Only the route "api/GlobalSettings" is added here; the URI provider, web client and user
        /// go to the base as received.
        /// </summary>
        public DtoGlobalSettingsDAL([NotNull] IWebApiUriProvider webApiUriProvider, [NotNull] IWebApiClient webApiClient, [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
            : base(webApiUriProvider, "api/GlobalSettings", webApiClient, dtoCalbeviaUser) { }

        #endregion

        #region Inherited

        #region Create

        public DtoGlobalSettingsResponse Create(DtoGlobalSettings inObject)
        {
            // The base qualifier is needed because this method has the same signature as the base
            // member; an unqualified call would recurse into itself.
            return base.Create(inObject);
        }

        /// <inheritdoc/>
        public async Task<DtoGlobalSettingsResponse> CreateAsync(DtoGlobalSettings inObject, CancellationToken cancellationToken = default)
        {
            // The caller's token is passed on so cancelling it reaches the base call.
            return await base.CreateAsync(inObject, cancellationToken);
        }
        protected override string CreateErrorMessage => "";

        #endregion



        #region Delete

        public DtoGlobalSettingsResponse Delete(long inObjectId)
        {
            return base.Delete(inObjectId);
        }

        /// <inheritdoc/>
        public async Task<DtoGlobalSettingsResponse> DeleteAsync(long inObjectId, CancellationToken cancellationToken = default)
        {
            return await base.DeleteAsync(inObjectId, cancellationToken);
        }
        protected override string DeleteErrorMessage => "";

        /// <inheritdoc/>
        public async Task<DtoGlobalSettingsListResponse> DeleteRangeAsync([NotNull] HashSet<long> inObjectIds, CancellationToken cancellationToken = default)
        {
            // The ids come as a HashSet, so each one is forwarded at most once, and the result is
            // the list response type.
            return await base.DeleteRangeAsync(inObjectIds, cancellationToken);
        }

        #endregion

        #region Get

        public DtoGlobalSettingsResponse Get(long inId)
        {
            return base.Get(inId);
        }

        /// <inheritdoc/>
        public async Task<DtoGlobalSettingsResponse> GetAsync(long inId, CancellationToken cancellationToken = default)
        {
            return await base.GetAsync(inId, cancellationToken);
        }
        protected override string GetErrorMessage => "";

        #endregion

        #region GetList
        public DtoGlobalSettingsListResponse GetList(DtoPaging inPaging = null)
        {
            // A null paging argument, the default, goes to the base unchanged, and its handling is
            // left there.
            return base.GetList(inPaging);
        }

        /// <inheritdoc/>
        public async Task<DtoGlobalSettingsListResponse> GetListAsync(DtoPaging inPaging = null, CancellationToken cancellationToken = default)
        {
            return await base.GetListAsync(inPaging, cancellationToken);
        }

        protected override string GetListErrorMessage => "";

        #endregion


        #region Update

        public DtoGlobalSettingsResponse Update(DtoGlobalSettings inObject)
        {
            // As with the other operations, the base result is returned without inspection or
            // change.
            return base.Update(inObject);
        }

        /// <inheritdoc/>
        public async Task<DtoGlobalSettingsResponse> UpdateAsync(DtoGlobalSettings inObject, CancellationToken cancellationToken = default)
        {
            return await base.UpdateAsync(inObject, cancellationToken);
        }
        protected override string UpdateErrorMessage => "";

        #endregion

        #endregion
    }
}
