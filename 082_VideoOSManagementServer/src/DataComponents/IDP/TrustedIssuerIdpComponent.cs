/*
 * Manages trusted issuers by passing each operation to the identity provider's administration
 * client through the base class's synchronous call helper. Response models are converted to
 * TrustedIssuerData, with the address turned into a string. Each operation supplies its own
 * exception mapper, which turns IDP error types into numbered management server exceptions: not
 * found becomes an object-not-found error, invalid arguments become an ArgumentException, and
 * duplicate issuer or address errors become distinct service exceptions. Errors that match none of
 * these fall back to a generic IDP exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Model.Requests;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.Management.Common;
using VideoOS.Management.Server.DataComponents.Idp;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.DataComponents.IDP
{
    internal class TrustedIssuerIdpComponent : IdpComponentBase, ITrustedIssuerIdpComponent, IDisposable
    {
        public TrustedIssuerIdpComponent(IdpClientService idpClientService, ITokenCacheService tokenCacheService) : base(idpClientService, tokenCacheService)
        {
        }

        public TrustedIssuerData CreateTrustedIssuer(string issuer, Uri address)
        {
            var model = new TrustedIssuerCreateModel { Issuer = issuer, Address = address };

            // The conversion runs after CallIdp returns, so any failure inside it is not passed
            // through the exception mappers.
            return ConvertToTrustedIssuerData(CallIdp((client, token) => client.CreateTrustedIssuer(token, model), HandleCreateException));
        }

        public TrustedIssuerData[] QueryTrustedIssuers()
        {
            var idpItems = CallIdp((client, token) => client.GetTrustedIssuers(token), HandleGetException);

            // A null list from the client gives an empty array rather than null.
            var data = idpItems?.Select(ConvertToTrustedIssuerData).ToArray();
            return data ?? Array.Empty<TrustedIssuerData>();
        }

        public TrustedIssuerData QueryTrustedIssuerById(int id)
        {
            return ConvertToTrustedIssuerData(CallIdp((client, token) => client.GetTrustedIssuer(token, id), HandleGetException));
        }

        public TrustedIssuerData[] QueryTrustedIssuerByIds(IEnumerable<int> ids)
        {
            var idpItems = CallIdp((client, token) => client.GetTrustedIssuers(token), HandleGetException);

            // Filtering happens locally after fetching every issuer. Ids with no match are
            // silently skipped, and a repeated id does not repeat a result. ids is searched once
            // for each fetched issuer, so a lazy sequence is enumerated again each time.
            var data = idpItems?.Where(m => ids.Contains(m.Id)).Select(ConvertToTrustedIssuerData)
                .ToArray();
            return data ?? Array.Empty<TrustedIssuerData>();
        }

        public TrustedIssuerData UpdateTrustedIssuer(int id, string issuer, Uri address)
        {
            var updateModel = new TrustedIssuerUpdateModel { Issuer = issuer, Address = address };

            return ConvertToTrustedIssuerData(CallIdp((client, token) => client.UpdateTrustedIssuer(token, id, updateModel), HandleUpdateException));
        }

        public void DeleteTrustedIssuer(int id)
        {
            CallIdp((client, token) => client.DeleteTrustedIssuer(token, id), HandleDeleteException);
        }

        private static TrustedIssuerData ConvertToTrustedIssuerData(TrustedIssuerResponseModel model)
        {
            // Address.ToString() throws if the response has no address.
            return new TrustedIssuerData { Id = model.Id, Issuer = model.Issuer, Address = model.Address.ToString() };
        }

        /// <summary>
        /// Only NotFoundException gets a specific error here. Any other IDP error becomes the
        /// generic exception.
        /// </summary>
        private static Exception HandleDeleteException(IdpException ex)
        {
            if (ex is NotFoundException)
            {
                return VmoExceptionFactory.VMO60411_ObjectNotFoundException();
            }

            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        private static Exception HandleUpdateException(IdpException ex)
        {
            switch (ex)
            {
                case NotFoundException _:
                    return VmoExceptionFactory.VMO60412_ObjectNotFoundException();
                case InvalidArgumentsException exception:
                    // The first reported argument is passed to the ArgumentException along with
                    // the resource message. If Arguments is empty, First throws here instead.
                    return new ArgumentException(VmoResources.VMO62001, exception.Arguments.First());
                case DefaultErrorException exception:
                    // Only the first key in enumeration order is checked. For example, errors
                    // keyed DuplicateIssuer and then DuplicateAddress map to the duplicate-issuer
                    // error. Update and create use different error numbers for the same keys.
                    switch (exception.Errors.Keys.FirstOrDefault())
                    {
                        case "DuplicateIssuer":
                            return VmoExceptionFactory.VMO60413_VmoServerServiceException();
                        case "DuplicateAddress":
                            return VmoExceptionFactory.VMO60416_VmoServerServiceException();
                    }
                    // An unrecognised or missing key falls through to the generic exception.
                    break;
            }

            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        /// <summary>
        /// This takes Exception rather than IdpException, but it still binds to the
        /// Func&lt;IdpException, Exception&gt; parameter through delegate parameter contravariance.
        /// Only NotFoundException gets a specific error.
        /// </summary>
        private static Exception HandleGetException(Exception ex)
        {
            if (!(ex is NotFoundException))
            {
                return new GenericIdpException(VmoResources.VMO68000, ex);
            }

            return VmoExceptionFactory.VMO60414_ObjectNotFoundException();
        }

        private static Exception HandleCreateException(IdpException ex)
        {
            switch (ex)
            {
                // Create has no not-found case, so a NotFoundException here becomes the generic
                // exception.
                case InvalidArgumentsException exception:
                    return new ArgumentException(VmoResources.VMO62001, exception.Arguments.First());
                case DefaultErrorException exception:
                    switch (exception.Errors.Keys.FirstOrDefault())
                    {
                        case "DuplicateIssuer":
                            return VmoExceptionFactory.VMO60415_VmoServerServiceException();
                        case "DuplicateAddress":
                            return VmoExceptionFactory.VMO60417_VmoServerServiceException();
                    }
                    break;
            }

            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        /// <summary>
        /// Holds no resources, so disposal does nothing.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Flat result type returned to callers, with the address held as a string rather than a Uri.
    /// </summary>
    internal class TrustedIssuerData
    {
        public int Id { get; set; }
        public string Issuer { get; set; }
        public string Address { get; set; }
    }
}
