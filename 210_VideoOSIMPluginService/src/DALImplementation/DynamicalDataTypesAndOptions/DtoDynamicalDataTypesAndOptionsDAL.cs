/*
 * Exposes create, read, list, update and delete operations for dynamical data types and options
 * through the generic DtoObjectBaseDAL, typed with a long key and the matching entity, response
 * and list-response classes. Every public method forwards directly to the base member of the same
 * name and returns its result unchanged. The constructor supplies the
 * "api/DynamicalDataTypesAndOptions" route along with the URI provider, web client and user. Each
 * operation has a synchronous form and a cancellable asynchronous form. The class holds no fields,
 * so all state and request handling stay in the base.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Common.Service.Interfaces.DynamicalDataTypesAndOptions;
using VideoOS.IM.Plugin.Service.DALImplementation.Common;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.Uris.IM;
using VideoOS.IM.Plugin.Localization.Resources;

namespace VideoOS.IM.Plugin.Service.DALImplementation.DynamicalDataTypesAndOptions
{
    /// <summary>
    /// Data Access Layer communication implementation for <see cref="DtoDynamicalDataTypesAndOptions">DtoDynamicalDataTypesAndOptions</see>
    /// </summary>
    internal sealed class DtoDynamicalDataTypesAndOptionsDAL : DtoObjectBaseDAL<long, DtoDynamicalDataTypesAndOptions, DtoDynamicalDataTypesAndOptionsResponse, DtoDynamicalDataTypesAndOptionsListResponse>, IDtoDynamicalDataTypesAndOptionsDAL
    {
        #region Constructors

        /// <summary>
        /// The NotNull-marked dependencies are passed straight through; nothing is stored in this
        /// class.
        /// </summary>
        public DtoDynamicalDataTypesAndOptionsDAL([NotNull] IWebApiUriProvider webApiUriProvider, [NotNull] IWebApiClient webApiClient, [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
            : base(webApiUriProvider, "api/DynamicalDataTypesAndOptions", webApiClient, dtoCalbeviaUser) { }

        #endregion

        #region Inherited

        #region Create

        public DtoDynamicalDataTypesAndOptionsResponse Create(DtoDynamicalDataTypesAndOptions inObject)
        {
            // Qualifying the call with base matters: the unqualified name would resolve first to
            // this same-signature method and call itself forever.
            return base.Create(inObject);
        }

        /// <inheritdoc/>
        public async Task<DtoDynamicalDataTypesAndOptionsResponse> CreateAsync(DtoDynamicalDataTypesAndOptions inObject, CancellationToken cancellationToken = default)
        {
            // The cancellation token is forwarded unchanged, so cancelling it reaches the base
            // create call.
            return await base.CreateAsync(inObject, cancellationToken);
        }
        /// <summary>
        /// Create, delete and update all share the general action-failed resource text here, while
        /// get and list override with empty strings.
        /// </summary>
        protected override string CreateErrorMessage => Strings.CannotPerformThisAction;

        #endregion



        #region Delete

        public DtoDynamicalDataTypesAndOptionsResponse Delete(long inObjectId)
        {
            return base.Delete(inObjectId);
        }

        /// <inheritdoc/>
        public async Task<DtoDynamicalDataTypesAndOptionsResponse> DeleteAsync(long inObjectId, CancellationToken cancellationToken = default)
        {
            return await base.DeleteAsync(inObjectId, cancellationToken);
        }
        protected override string DeleteErrorMessage => Strings.CannotPerformThisAction;

        /// <inheritdoc/>
        public async Task<DtoDynamicalDataTypesAndOptionsListResponse> DeleteRangeAsync([NotNull] HashSet<long> inObjectIds, CancellationToken cancellationToken = default)
        {
            // Deleting a set of ids yields the list response type rather than a single response,
            // following the base's type arguments; the set form means duplicate ids cannot be
            // sent.
            return await base.DeleteRangeAsync(inObjectIds, cancellationToken);
        }

        #endregion

        #region Get

        public DtoDynamicalDataTypesAndOptionsResponse Get(long inId)
        {
            return base.Get(inId);
        }

        /// <inheritdoc/>
        public async Task<DtoDynamicalDataTypesAndOptionsResponse> GetAsync(long inId, CancellationToken cancellationToken = default)
        {
            return await base.GetAsync(inId, cancellationToken);
        }
        protected override string GetErrorMessage => "";

        #endregion

        #region GetList
        public DtoDynamicalDataTypesAndOptionsListResponse GetList(DtoPaging inPaging = null)
        {
            // A null paging argument, the default, is forwarded as is, so how an unpaged request
            // is treated is decided by the base.
            return base.GetList(inPaging);
        }

        /// <inheritdoc/>
        public async Task<DtoDynamicalDataTypesAndOptionsListResponse> GetListAsync(DtoPaging inPaging = null, CancellationToken cancellationToken = default)
        {
            return await base.GetListAsync(inPaging, cancellationToken);
        }

        protected override string GetListErrorMessage => "";

        #endregion


        #region Update

        public DtoDynamicalDataTypesAndOptionsResponse Update(DtoDynamicalDataTypesAndOptions inObject)
        {
            // Update keeps the same base-qualified forwarding as the other operations; dropping
            // the prefix would make the method call itself.
            return base.Update(inObject);
        }

        /// <inheritdoc/>
        public async Task<DtoDynamicalDataTypesAndOptionsResponse> UpdateAsync(DtoDynamicalDataTypesAndOptions inObject, CancellationToken cancellationToken = default)
        {
            return await base.UpdateAsync(inObject, cancellationToken);
        }
        protected override string UpdateErrorMessage => Strings.CannotPerformThisAction;

        #endregion
        #endregion
    }
}
