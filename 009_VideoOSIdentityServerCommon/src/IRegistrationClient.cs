/*
 * Contract for reading and registering clients at the identity provider. Each operation comes in
 * pairs, with and without an access token as the first argument. Registration has three levels:
 * scopes only; scopes with redirect URIs for authorization code clients; and a full form that also
 * takes grant types and post-logout redirect URIs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common
{
    public interface IRegistrationClient: IDisposable
    {
        Task<ClientGetModel> GetClient(string accessToken, string clientId);
        Task<ClientGetModel> GetClient(string clientId);
        Task<ClientGetModel[]> GetClients(string accessToken);
        Task<ClientGetModel[]> GetClients();
        Task<RegisterClientResponse> RegisterClient(string clientId, string clientName, IEnumerable<string> scopes);
        Task<RegisterClientResponse> RegisterClient(string accessToken, string clientId, string clientName, IEnumerable<string> scopes);
        Task<RegisterClientResponse> RegisterAuthorizationCodeClient(string clientId, string clientName, IEnumerable<string> scopes, IEnumerable<string> redirectUris);
        Task<RegisterClientResponse> RegisterAuthorizationCodeClient(string accessToken, string clientId, string clientName, IEnumerable<string> scopes, IEnumerable<string> redirectUris);
        /// <summary>
        /// These are the only overloads that take grant types and post-logout redirect URIs
        /// explicitly.
        /// </summary>
        Task<RegisterClientResponse> RegisterClient(string clientId, string clientName, IEnumerable<string> scopes, IEnumerable<string> grantTypes, IEnumerable<string> redirectUris, IEnumerable<string> postLogoutRedirectUris);
        Task<RegisterClientResponse> RegisterClient(string accessToken, string clientId, string clientName, IEnumerable<string> scopes, IEnumerable<string> grantTypes, IEnumerable<string> redirectUris, IEnumerable<string> postLogoutRedirectUris);
    }
}
