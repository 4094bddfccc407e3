/*
 * Asynchronous administration contract for an identity provider, covering users, admin identities,
 * external logins, event logs, login providers and trusted issuers. Every call takes an access
 * token as its first argument, so callers need a token before each use. Users are addressed by
 * string ids, logins by provider and key, login providers by Guid and trusted issuers by int.
 * Implementations must be disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common
{
    public interface IIdpAdministrationClient : IDisposable
    {
        Task<GetUserModel> GetUser(string accessToken, string id);
        Task<GetUserModel[]> GetUsers(string accessToken);
        Task<GetUserModel> GetUserByName(string accessToken, string username);
        Task<GetUserModel> CreateUser(string accessToken, CreateUserModel createUserModel);
        Task<GetUserModel> UpdateUser(string accessToken, string id, UpdateUserModel updateUserModel);
        Task DeleteUser(string accessToken, string id);
        Task CreateAdmin(string accessToken, CreateAdminModel createAdminModel);
        Task DeleteAdmin(string accessToken, string id);
        /// <summary>
        /// Batch forms take a collection of ids or create models and return arrays, covering
        /// several users in one call.
        /// </summary>
        Task<GetUserModel[]> GetUserCollection(string accessToken, ICollection<string> ids);
        Task<GetUserModel[]> CreateUserCollection(string accessToken, ICollection<CreateUserModel> createUserModels);
        Task<GetLoginModel> GetLogin(string accessToken, string provider, string key);
        Task<GetLoginModel> CreateLogin(string accessToken, CreateLoginModel createLoginModel);
        Task DeleteLogin(string accessToken, string provider, string key);
        /// <summary>
        /// Event logs are requested by an id threshold and a count, which lets callers page forward
        /// from the last id they saw.
        /// </summary>
        Task<IEnumerable<EventLogModel>> GetEventLogs(string accessToken, long idGreaterThan, int numberToReturn);
        /// <summary>
        /// Two overloads select users by modification time, given either as a long Unix time value
        /// or as a DateTime.
        /// </summary>
        Task<GetUserModel[]> GetUsersAfterModifiedDate(string accessToken, long unixTime);
        Task<GetUserModel[]> GetUsersAfterModifiedDate(string accessToken, DateTime modifiedDate);
        Task<LoginProviderGetModel> GetLoginProvider(string accessToken, Guid id);
        Task<LoginProviderGetModel[]> GetLoginProviders(string accessToken);
        Task<LoginProviderGetModel> CreateLoginProvider(string accessToken, LoginProviderCreateModel createModel);
        Task<LoginProviderGetModel> UpdateLoginProvider(string accessToken, Guid id, LoginProviderUpdateModel updateModel);
        Task DeleteLoginProvider(string accessToken, Guid id);
        Task<TrustedIssuerResponseModel> GetTrustedIssuer(string accessToken, int id);
        Task<TrustedIssuerResponseModel[]> GetTrustedIssuers(string accessToken);
        /// <summary>
        /// Trusted issuer create and update take request models from Model.Requests, unlike the
        /// other create and update calls, which use response-namespace models.
        /// </summary>
        Task<TrustedIssuerResponseModel> CreateTrustedIssuer(string accessToken, Model.Requests.TrustedIssuerCreateModel createModel);
        Task<TrustedIssuerResponseModel> UpdateTrustedIssuer(string accessToken, int id, Model.Requests.TrustedIssuerUpdateModel updateModel);
        Task DeleteTrustedIssuer(string accessToken, int id);
    }
}
