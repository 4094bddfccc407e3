/*
 * Serves the generic-function calls GetVmsWebClient and UpdateVmsWebClient, which read and set the
 * identity provider entry for the fixed VMS web client. Execute routes by function name to one of
 * two private handlers. The reader fetches the client through IdpClient.QueryByClientId and
 * flattens it into a GenericObject2 with nested index-keyed lists. The writer takes redirect URIs
 * from the first parameter's property values and re-registers the client through IdpClient.Update
 * with the fixed id, name and scopes. Both handlers require a non-null first parameter with a
 * non-null property array, though only the writer reads its contents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// GenericObject, provide generic support for IdpClient.
    /// </summary>
    [FunctionHandler("GetVmsWebClient")]
    [FunctionHandler("UpdateVmsWebClient")]
    internal class IdpClientGeneric : IGenericFunction
    {
        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="functionName"> Name of the function.</param>
        /// <param name="parameters"> The parameters.</param>
        /// <param name="clientVersion">Version of the client.</param>
        /// <returns></returns>
        public GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters, int clientVersion)
        {
            switch (functionName)
            {
                case "GetVmsWebClient":
                    return GetVmsWebClient(requestContext, parameters);
                case "UpdateVmsWebClient":
                    return UpdateVmsWebClient(requestContext, parameters);
                default:
                    // Any other function name is rejected; a null name is reported as "<Null>" so
                    // the error text is never built from a null string.
                    throw VmoExceptionFactory.VMO60311_VmoFunctionNotSupportedException(functionName ?? "<Null>");
            }
        }

        private static GenericObject2[] GetVmsWebClient(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            try
            {
                // The query ignores the parameter contents, but the first parameter and its
                // property array must still be non-null or validation throws before the identity
                // provider is contacted.
                var queryObject = parameters.FirstOrDefault();
                Validation.CheckObjectReference(queryObject, "parameters");
                Validation.CheckObjectReference(queryObject.Properties, "properties");

                // The client id is always the fixed WebClientValues.ClientId. The result is
                // wrapped in a one-element array, so a null client yields an array holding one
                // null entry rather than an empty array.
                IdpClientData webClient = IdpClient.QueryByClientId(requestContext, IdpClient.WebClientValues.ClientId);
                return ConvertToGenericObject2s(new[] { webClient });
            }
            catch (NotFoundException)
            {
                // A web client missing from the identity provider produces a null answer instead
                // of an error reaching the caller.
                return null;
            }
        }

        private static GenericObject2[] UpdateVmsWebClient(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            var queryObject = parameters.FirstOrDefault();
            Validation.CheckObjectReference(queryObject, "parameters");
            Validation.CheckObjectReference(queryObject.Properties, "properties");

            // Property names are ignored and each value becomes one redirect URI; a value that
            // isn't a string becomes null. An empty property array gives no URIs, so
            // IdpClient.Update registers a client-credentials client instead of an
            // authorization-code client.
            var redirectUris = queryObject.Properties.Select(prop => (prop.Value as string)).ToArray();
            IdpClient.Update(requestContext, IdpClient.WebClientValues.ClientId, IdpClient.WebClientValues.ClientName, IdpClient.WebClientValues.Scopes, redirectUris);
            using (VmoLogManager logger = new VmoLogManager(requestContext))
            {
                logger.LogEntryAuditLogger.AuditClientRedirectUrisSet(IdpClient.WebClientValues.ClientId, redirectUris, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return null;
        }

        private static GenericObject2 ConvertToGenericObject2(IdpClientData idpClient)
        {
            if (idpClient is null)
                return null;

            var properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2(nameof(IdpClientData.Id), idpClient.Id));
            properties.Add(new ObjectProperty2(nameof(IdpClientData.ClientId), idpClient.ClientId));
            properties.Add(new ObjectProperty2(nameof(IdpClientData.ClientName), idpClient.ClientName));
            // Each list becomes nested properties keyed by position, e.g. scopes
            // {"openid","profile"} become ("0","openid") and ("1","profile").
            properties.Add(new ObjectProperty2("ClientScopes", idpClient.Scopes.Select((s, i) => new ObjectProperty2(i.ToString(CultureInfo.InvariantCulture), s)).ToArray()));
            properties.Add(new ObjectProperty2("ClientRedirectUris", idpClient.RedirectUris.Select((s, i) => new ObjectProperty2(i.ToString(CultureInfo.InvariantCulture), s)).ToArray()));
            return new GenericObject2(idpClient.Id.ToString(CultureInfo.InvariantCulture), "IdpClient", properties.ToArray());
        }

        private static GenericObject2[] ConvertToGenericObject2s(IEnumerable<IdpClientData> clients)
        {
            if (clients != null)
            {
                return clients.Select(p => ConvertToGenericObject2(p)).ToArray();
            }

            return Array.Empty<GenericObject2>();
        }
    }
}
