using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.Uris.IM;
using VideoOS.Utilities.Validation;
using JsonConvert = Newtonsoft.Json.JsonConvert;

namespace VideoOS.IM.Plugin.Service.DALImplementation.Common
{
    /// <summary>
    /// Encapsulated data access operations with generic methods offering typical CRUD operations.
    /// Base class for all data access object. Should not be exposed to implementers of the <see cref="IPluginServer"/> interface.
    /// </summary>
    /// <typeparam name="TIdType">Type of the id property.</typeparam>
    /// <typeparam name="TDto">Type of the DTO-model.</typeparam>
    /// <typeparam name="TDtoResponse">Type of the response for a DTO-model.</typeparam>
    /// <typeparam name="TDtoListResponse">Type of the response for a collection of DTO-models.</typeparam>
    internal abstract class DtoObjectBaseDAL<TIdType, TDto, TDtoResponse, TDtoListResponse>
        where TDto : ADtoBaseEntity, new()
        where TDtoResponse : DtoResponseBase<TDto>, new()
        where TDtoListResponse : DtoResponseBase<IEnumerable<TDto>>, new()
    {
        /// <summary>
        /// Gets the class specific error message.
        /// </summary>
        protected abstract string CreateErrorMessage { get; }

        /// <summary>
        /// Gets the class specific error message.
        /// </summary>
        protected abstract string DeleteErrorMessage { get; }

        /// <summary>
        /// Gets the class specific error message.
        /// </summary>
        protected abstract string GetErrorMessage { get; }

        /// <summary>
        /// Gets the class specific error message.
        /// </summary>
        protected abstract string GetListErrorMessage { get; }

        /// <summary>
        /// Gets the class specific error message.
        /// </summary>
        protected abstract string UpdateErrorMessage { get; }

        // ReSharper disable once NotNullMemberIsNotInitialized
        /// <summary>
        /// Initializes a new instance of the <see cref="DtoObjectBaseDAL{TIdType,TDto,TDtoResponse,TDtoListResponse}"/> class
        /// </summary>
        /// <param name="webApiUriProvider">Web Api url provider.</param>
        /// <param name="subAddressPath">Web Api sub address path.</param>
        /// <param name="webApiClient">The used external Web Api client.</param>
        /// <param name="dtoCalbeviaUser">Information about the owner of the api request.</param>
        protected DtoObjectBaseDAL([NotNull] IWebApiUriProvider webApiUriProvider, [NotNull] string subAddressPath,
            [NotNull] IWebApiClient webApiClient, [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
        {
            // All four dependencies are checked here so later calls can use them without null
            // checks.
            webApiUriProvider.NullCheck(nameof(webApiUriProvider));
            subAddressPath.NullCheck(nameof(subAddressPath));
            webApiClient.NullCheck(nameof(webApiClient));
            dtoCalbeviaUser.NullCheck(nameof(dtoCalbeviaUser));

            _webApiUriProvider = webApiUriProvider;
            _subAddressPath = subAddressPath;
            _webApiClient = webApiClient;
            _dtoCalbeviaUser = dtoCalbeviaUser;
        }

        /// <summary>
        /// Gets the url of the Web Api instance to connect to.
        /// </summary>
        [NotNull]
        protected readonly IWebApiUriProvider _webApiUriProvider;

        /// <summary>
        /// Gets the Web Api sub address path.
        /// </summary>
        [NotNull]
        protected readonly string _subAddressPath;

        /// <summary>
        /// Gets the used external Web Api client.
        /// </summary>
        [NotNull]
        protected readonly IWebApiClient _webApiClient;

        /// <summary>
        /// The acting user whose id and name are stamped on every created or updated item.
        /// </summary>
        [NotNull]
        private readonly IDtoCalbeviaUser _dtoCalbeviaUser;

        /// <summary>
        /// Adds a new item.
        /// </summary>
        /// <param name="inObject">Item to create.</param>
        /// <returns>Response with possible error message and/or created item.</returns>
        protected TDtoResponse Create([NotNull] TDto inObject)
        {
            // Blocks the calling thread until the request completes; the async methods use
            // ConfigureAwait(false) so this wait does not need the caller's synchronization
            // context to resume.
            return CreateAsync(inObject)
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// Adds a new item.
        /// </summary>
        /// <param name="inObject">Item to create.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>Response with possible error message and/or created item.</returns>
        protected async Task<TDtoResponse> CreateAsync([NotNull] TDto inObject,
            CancellationToken cancellationToken = default)
        {
            inObject.NullCheck(nameof(inObject));

            try
            {
                // The caller's object is changed in place: its times become UTC and stay UTC after
                // the call, since Create never converts them back.
                ConvertAllTimesFromLocalToUtc(inObject);
                // Stamping happens on every create and update, so ModifiedUserId and
                // ModifiedUserName always reflect the user given to the constructor, not values
                // set by the caller.
                UpdateMsUserInfo(inObject);
                return await _webApiClient.ExecutePostRequestAsync<TDto, TDtoResponse>(_webApiUriProvider.Uri,
                    _subAddressPath, inObject,
                    cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Every exception, including failures in time conversion or stamping, is turned
                // into an unsuccessful response instead of propagating to the caller.
                return CreateDtoErrorResponse(CreateErrorMessage, e);
            }
        }

        /// <summary>
        /// Deletes an item.
        /// </summary>
        /// <param name="inObjectId">Id of the item to remove.</param>
        /// <returns>Response with possible error message and/or deleted item.</returns>
        protected TDtoResponse Delete(TIdType inObjectId)
        {
            return DeleteAsync(inObjectId)
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// Deletes an item.
        /// </summary>
        /// <param name="inObjectId">Id of the item to remove.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>Response with possible error message and/or deleted item.</returns>
        protected async Task<TDtoResponse> DeleteAsync(TIdType inObjectId,
            CancellationToken cancellationToken = default)
        {
            try
            {
                return await _webApiClient
                    .ExecuteDeleteRequestAsync<TDtoResponse>(_webApiUriProvider.Uri,
                        $"{_subAddressPath}?id={inObjectId}",
                        cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                return CreateDtoErrorResponse(DeleteErrorMessage, e);
            }
        }

        /// <summary>
        /// Deletes a set of items.
        /// </summary>
        /// <param name="inObjectIds">Id:s of the items to remove.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>Response with possible error message and/or deleted items.</returns>
        protected async Task<TDtoListResponse> DeleteRangeAsync([NotNull] HashSet<TIdType> inObjectIds,
            CancellationToken cancellationToken = default)
        {
            inObjectIds.NullCheck(nameof(inObjectIds));
            // An empty set throws instead of returning an error response, because this check sits
            // outside the try block.
            if (!inObjectIds.Any())
            {
                throw new ArgumentException("Ids should have been provided.", nameof(inObjectIds));
            }

            try
            {
                return await _webApiClient
                    .ExecuteDeleteRequestAsync<TDtoListResponse>(_webApiUriProvider.Uri,
                        _subAddressPath + "?ids=" + string.Join("&ids=", inObjectIds),
                        cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                return CreateDtoListResponseErrorResponse(DeleteErrorMessage, e);
            }
        }

        /// <summary>
        /// Gets an item.
        /// </summary>
        /// <param name="inId">Id of the item to get.</param>
        /// <returns>Response with possible error message and/or the item.</returns>
        protected TDtoResponse Get(TIdType inId)
        {
            return GetAsync(inId)
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// Gets an item.
        /// </summary>
        /// <param name="inId">Id of the item to get.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>Response with possible error message and/or the item.</returns>
        protected async Task<TDtoResponse> GetAsync(TIdType inId, CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await _webApiClient.ExecuteGetRequestAsync<TDtoResponse>(_webApiUriProvider.Uri,
                    $"{_subAddressPath}?id={inId}", cancellationToken).ConfigureAwait(false);
                // Error responses from the client may carry no value, so conversion is skipped
                // rather than failing on null.
                if (response?.Value != null)
                {
                    ConvertAllTimesFromUtcToLocal(response.Value);
                }

                return response;
            }
            catch (Exception e)
            {
                return CreateDtoErrorResponse(GetErrorMessage, e);
            }
        }

        /// <summary>
        /// Gets a list of items.
        /// </summary>
        /// <param name="inPaging">Pagination information.</param>
        /// <returns>Response with possible error message and/or the items.</returns>
        protected TDtoListResponse GetList(DtoPaging inPaging = null)
        {
            return GetListAsync(inPaging)
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// Gets a list of items.
        /// </summary>
        /// <param name="inPaging">Pagination information.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>Response with possible error message and/or the items.</returns>
        protected async Task<TDtoListResponse> GetListAsync(DtoPaging inPaging = null,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // A null paging argument serializes to the text "null", which is sent as the
                // parameter value; the JSON is placed in the query string unescaped.
                var inPagingJson = JsonConvert.SerializeObject(inPaging);
                var response = await _webApiClient.ExecuteGetRequestAsync<TDtoListResponse>(_webApiUriProvider.Uri,
                    _subAddressPath +
                    $"?inPagingJson={inPagingJson}",
                    cancellationToken).ConfigureAwait(false);

                // Only a successful response carrying items is converted; a null response or a
                // null value is returned as is.
                if (response?.Value != null && response.Value.Any())
                {
                    foreach (var item in response.Value)
                    {
                        ConvertAllTimesFromUtcToLocal(item);
                    }
                }

                return response;
            }
            catch (Exception e)
            {
                return CreateDtoListResponseErrorResponse(GetListErrorMessage, e);
            }
        }

        /// <summary>
        /// Updates an existing item.
        /// </summary>
        /// <param name="inObject">Item to update.</param>
        /// <returns>Response with possible error message and/or updated item.</returns>
        protected TDtoResponse Update([NotNull] TDto inObject)
        {
            return UpdateAsync(inObject)
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// Updates an existing item.
        /// </summary>
        /// <param name="inObject">Item to update.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>Response with possible error message and/or updated item.</returns>
        protected async Task<TDtoResponse> UpdateAsync([NotNull] TDto inObject,
            CancellationToken cancellationToken = default)
        {
            inObject.NullCheck(nameof(inObject));

            try
            {
                // Conversion and user stamping mutate the caller's object in place, before the
                // request is sent.
                ConvertAllTimesFromLocalToUtc(inObject);
                try
                {
                    UpdateMsUserInfo(inObject);
                    var response = await _webApiClient.ExecutePutRequestAsync<TDto, TDtoResponse>(_webApiUriProvider.Uri,
                        $"{_subAddressPath}?id={inObject?.Id}",
                        inObject, cancellationToken).ConfigureAwait(false);
                    return response;
                }
                finally
                {
                    // The same instance was shifted to UTC before sending, so it is shifted back here
                    // to leave the caller's object in local time; the response's own value is not
                    // converted.
                    ConvertAllTimesFromUtcToLocal(inObject);
                }
            }
            catch (Exception e)
            {
                return CreateDtoErrorResponse(UpdateErrorMessage, e);
            }
        }

        /// <summary>
        /// Convert all DTO-Model time-spans in to UTC from local time.
        /// </summary>
        /// <param name="inDtoObject"></param>
        protected virtual void ConvertAllTimesFromLocalToUtc(ADtoBaseEntity inDtoObject)
        {
            inDtoObject.TimeCreated = inDtoObject.TimeCreated.ConvertLocalToUtcTime();
            inDtoObject.TimeModified = inDtoObject.TimeModified.ConvertLocalToUtcTime();
        }

        /// <summary>
        /// Convert all DTO-Model objects time-spans in to local from UTC time.
        /// </summary>
        /// <param name="inDtoObject"></param>
        protected virtual void ConvertAllTimesFromUtcToLocal(ADtoBaseEntity inDtoObject)
        {
            inDtoObject.TimeCreated = inDtoObject.TimeCreated.ConvertUtcToLocalTime();
            inDtoObject.TimeModified = inDtoObject.TimeModified.ConvertUtcToLocalTime();
        }

        /// <summary>
        /// Records the acting user on the object; both fields are overwritten on every create and
        /// update.
        /// </summary>
        private void UpdateMsUserInfo([NotNull] ADtoBaseEntity inObject)
        {
            inObject.NullCheck(nameof(inObject));

            inObject.ModifiedUserId = _dtoCalbeviaUser.CalbeviaUserId;
            inObject.ModifiedUserName = _dtoCalbeviaUser.UserName;
        }

        private TDtoResponse CreateDtoErrorResponse(string message, Exception ex)
        {
            return CreateErrorResponse<TDtoResponse>(message, ex);
        }

        private TDtoListResponse CreateDtoListResponseErrorResponse(string message, Exception ex)
        {
            return CreateErrorResponse<TDtoListResponse>(message, ex);
        }

        /// <summary>
        /// Builds an unsuccessful response of the requested type. An UnauthorizedAccessException
        /// gets the shared localized message and caption; any other exception gets the
        /// operation-specific message only, and the exception details are not kept.
        /// </summary>
        private T CreateErrorResponse<T>(string message, Exception ex) where T : DtoResponseBase, new()
        {
            var response = new T { Success = false };
            if (ex is UnauthorizedAccessException)
            {
                response.Message = Strings.UnauthorizedAccessMessage;
                response.Caption = Strings.UnauthorizedAccessCaption;
            }
            else
            {
                response.Message = message;
            }

            return response;
        }
    }
}
