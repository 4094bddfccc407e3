/*
 * Exposes an authorized REST API for reading client registrations from the configuration
 * repository and for creating or replacing them. The read endpoints load each client with its
 * secrets, grant types, scopes and redirect URIs, then map the result to ClientDto. The PUT
 * endpoint first validates the scopes, client id, grant types and redirect URIs. It then loads the
 * existing client or creates and adds a new one, rewrites its settings according to the requested
 * grant types, and saves once. The reply carries the name and scopes, plus a freshly generated
 * plaintext secret for client_credentials clients. A registration or change event is logged for
 * the calling user.
 */
using AutoMapper;
using Duende.IdentityServer.EntityFramework.Entities;
using IdentityModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Exceptions;
using VideoOS.IdentityServer.EventLogs;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Model;
using VideoOS.IdentityServer.Model.Requests;
using VideoOS.IdentityServer.Model.Responses;
using VideoOS.IdentityServer.Repositories.Interfaces;
using VideoOS.IdentityServer.Services.Interfaces;
using ErrorResponse = VideoOS.IdentityServer.Model.Responses.ErrorResponse;

namespace VideoOS.IdentityServer.Controllers
{
    [Authorize("IdentityServerAccessToken")]
    [Route("api/[controller]")]
    [ApiController]
    public class ClientsController : BaseController
    {
        private readonly IConfigurationRepository _clientRepository;
        private readonly IEventLogService _eventLogService;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IMapper _mapper;

        public ClientsController(
            IConfigurationRepository clientRepository,
            IEventLogService eventLogService,
            IHttpContextAccessor httpContextAccessor,
            IMapper mapper
        )
        {
            _clientRepository = clientRepository;
            _eventLogService = eventLogService;
            _httpContextAccessor = httpContextAccessor;
            _mapper = mapper;
        }

        [HttpGet("{clientId}", Name = "GetClient")]
        [ProducesErrorResponseType(typeof(ErrorResponse))]
        public async Task<ActionResult<ClientDto>> GetClient(string clientId)
        {
            // The four collections are loaded eagerly because the ClientDto mapping reads them.
            var clientResponse = await _clientRepository
                .GetByClientIdAsync(clientId,
                    c => c.ClientSecrets,
                    c => c.AllowedGrantTypes,
                    c => c.AllowedScopes,
                    c => c.RedirectUris)
                .IgnoreContext();

            // An unknown client id yields 404 with the ApiCodes payload instead of a null body.
            if (clientResponse is null)
                return NotFound(new ApiCodes().ClientNotFound(clientId));

            return Ok(_mapper.Map<ClientDto>(clientResponse));
        }

        /// <summary>
        /// Returns every client with the same four collections loaded, and has no not-found case.
        /// </summary>
        [HttpGet(Name = "GetClients")]
        [ProducesErrorResponseType(typeof(ErrorResponse))]
        public async Task<ActionResult<IEnumerable<ClientDto>>> GetClients()
        {
            var clientsResponse = await _clientRepository
                .GetClientsAsync(
                    c => c.ClientSecrets,
                    c => c.AllowedGrantTypes,
                    c => c.AllowedScopes,
                    c => c.RedirectUris)
                .IgnoreContext();

            return Ok(_mapper.Map<IEnumerable<ClientDto>>(clientsResponse));
        }

        /// <summary>
        /// Creates the client when the route id is new and returns 201. For an existing id it
        /// overwrites the client and returns 200.
        /// </summary>
        [HttpPut("{clientId}", Name = "ClientPut")]
        [ProducesResponseType(typeof(BaseResponse<RegisterClientResponse>), 200)]
        [ProducesResponseType(typeof(BaseResponse<RegisterClientResponse>), 201)]
        [ProducesErrorResponseType(typeof(ErrorResponse))]
        public async Task<IActionResult> RegisterClient(
            string clientId, 
            RegisterClientModel clientModel)
        {
            // Every check runs before the client is loaded or created, and each one throws
            // BusinessViolationException, so a rejected request reaches neither AddAsync nor
            // SaveChangesAsync. The scope check is the only one that queries the repository.
            await CheckValidScopesAsync(clientModel.ClientScopes).IgnoreContext();
            CheckIllegalClientId(clientId);
            CheckNotSupportedGrantType(clientModel.ClientGrantTypes);
            CheckRedirectUrisPresence(clientModel);
            if (clientModel.ClientGrantTypes.Contains("authorization_code"))
            {
                // Well-formedness is checked only here, because CheckRedirectUrisPresence has
                // already thrown for redirect URIs sent without authorization_code.
                CheckInvalidRedirestUris(clientModel.ClientRedirectUris);
            }
            var current = await _clientRepository
                .GetByClientIdAsync(clientId,
                    c => c.ClientSecrets,
                    c => c.AllowedGrantTypes,
                    c => c.AllowedScopes,
                    c => c.RedirectUris)
                .IgnoreContext();

            // Both branches continue through the same code below, so a new client gets its
            // settings filled in exactly as an existing one does.
            var newClient = current is null;
            if (newClient)
            {
                current = CreateClient(clientId, clientModel);
                await _clientRepository.AddAsync(current).IgnoreContext();
            }

            UpdateCommonSettings(current, clientModel);

            // The grant-type blocks run in a fixed order, so RequireClientSecret ends as the last
            // matching block sets it. For example, [authorization_code, client_credentials] sets
            // it to false and then true, leaving true, while [refresh_token, authorization_code]
            // leaves it false.
            if (clientModel.ClientGrantTypes.Contains("refresh_token"))
            {
                current = AddRefreshTokenSettings(current);
                current.RequireClientSecret = false;
            }

            if (clientModel.ClientGrantTypes.Contains("authorization_code"))
            {
                current = AddRedirectUris(current, clientModel);
                current.RequireClientSecret = false;
            }
            // The secret stays empty unless client_credentials generates one, and it is copied
            // into the response only in that case.
            var secret = string.Empty;
            if (clientModel.ClientGrantTypes.Contains("client_credentials"))
            {
                // Each PUT that includes client_credentials replaces the stored secret with a new
                // one, so re-registering rotates it.
                current = AddClientSecret(current, out secret);
                current.RequireClientSecret = true;
            }

            // A single save covers every change above. Event logging happens afterwards, so the
            // client is already stored when the event is written.
            await _clientRepository.SaveChangesAsync().IgnoreContext();

            // Scopes are read back from the entity, so they are the list that UpdateCommonSettings
            // just wrote.
            var response = new RegisterClientResponse
            {
                Name = current.ClientName,
                Scopes = current.AllowedScopes.Select(s => s.Scope).ToArray()
            };

            if(clientModel.ClientGrantTypes.Contains("client_credentials"))
            {
                response.Secret = secret;
            }

            var registerClientResponse = new BaseResponse(response);

            if (newClient)
            {
                // The acting user is the identity name of the current HTTP request.
                await _eventLogService.Log(new RegistrationSuccess(
                    _httpContextAccessor.HttpContext.User.Identity.Name,
                    clientId,
                    clientModel.ClientName)).IgnoreContext();
                // The Location header is built from the ClientPut route for this id, which is the
                // same URL that was called.
                return Created(Url.RouteUrl("ClientPut", new { clientId = current.ClientId }), registerClientResponse);
            }

            await _eventLogService.Log(new RegistrationChanged(
                    _httpContextAccessor.HttpContext.User.Identity.Name,
                    clientId,
                    clientModel.ClientName)).IgnoreContext();
            return Ok(registerClientResponse);
        }

        /// <summary>
        /// Replaces the redirect URIs rather than merging them. By this point the list is known to
        /// be non-empty and made of absolute URIs.
        /// </summary>
        private static Client AddRedirectUris(Client current, RegisterClientModel clientModel)
        {
            current.RedirectUris.Clear();
            var clientRedirectUris = clientModel.ClientRedirectUris;
            foreach (var uri in clientRedirectUris)
            {
                var newUri = new ClientRedirectUri { RedirectUri = uri };
                current.RedirectUris.Add(newUri);
            }
            return current;
        }

        /// <summary>
        /// The 64 random bytes become a 128-character uppercase hex string once BitConverter's
        /// dashes are removed (bytes 0A,FF give "0A-FF" and then "0AFF"). Only the Sha256 of that
        /// string is stored, and the plain value leaves only through the out parameter.
        /// </summary>
        private static Client AddClientSecret(Client current, out string secret)
        {
            var bytes = CryptoRandom.CreateRandomKey(64);
            secret = BitConverter.ToString(bytes).Replace("-", "", StringComparison.InvariantCulture);
            current.ClientSecrets.Clear();
            current.ClientSecrets.Add(new ClientSecret
            {
                Value = secret.Sha256()
            });
            return current;
        }

        private static Client AddRefreshTokenSettings(Client current)
        {
            current.RefreshTokenUsage = 0;
            current.UpdateAccessTokenClaimsOnRefresh = true;
            current.RefreshTokenExpiration = 0;
            current.AbsoluteRefreshTokenLifetime = 0;
            return current;
        }

        /// <summary>
        /// Sets only the defaults for a brand-new client. The name, scopes, grant types and secret
        /// are filled in later by RegisterClient.
        /// </summary>
        private static Client CreateClient(string clientId, RegisterClientModel clientModel)
        {
            var client = EntityHelper.InstantiateClient();
            client.Enabled = true;
            client.ClientId = clientId;
            client.AllowOfflineAccess = true;
            client.AccessTokenType = 0;
            client.AlwaysIncludeUserClaimsInIdToken = true;
            return client;
        }

        /// <summary>
        /// Scopes and grant types are cleared and rebuilt from the request each time, so a value
        /// left out of a PUT is removed from the client.
        /// </summary>
        private static void UpdateCommonSettings(Client current, RegisterClientModel clientModel)
        {
            current.AllowedScopes.Clear();
            var clientScopes = clientModel.ClientScopes;
            foreach (var scope in clientScopes)
            {
                var newScope = new ClientScope { Scope = scope };
                current.AllowedScopes.Add(newScope);
            }
            current.ClientName = clientModel.ClientName;
            current.AllowedGrantTypes.Clear();
            current.AllowedGrantTypes.AddRange(
                clientModel.ClientGrantTypes
                .Select(g => new ClientGrantType { GrantType = g }));
            current.IncludeJwtId = true;
        }

        /// <summary>
        /// Accepts only absolute URIs. A relative value such as "/callback" throws, and the message
        /// names it.
        /// </summary>
        private static void CheckInvalidRedirestUris(string[] clientRedirectUris)
        {
            foreach (var uri in clientRedirectUris)
            {
                if (!Uri.IsWellFormedUriString(uri, UriKind.Absolute))
                {
                    throw new BusinessViolationException($"Invalid client redirect uri: {uri}.");
                }
            }
        }

        /// <summary>
        /// Redirect URIs must be present exactly when authorization_code is requested. A null or
        /// empty list with that grant throws, and so does a non-empty list without it.
        /// </summary>
        private static void CheckRedirectUrisPresence(RegisterClientModel clientModel)
        {
            switch (clientModel.ClientGrantTypes.Contains("authorization_code"))
            {
                case true when clientModel.ClientRedirectUris is null || clientModel.ClientRedirectUris?.Length == 0:
                    throw new BusinessViolationException($"RedirectUris should be set if one of the grant types is authorization_code ");
                case false when (clientModel.ClientRedirectUris is not null && clientModel.ClientRedirectUris?.Length > 0):
                    throw new BusinessViolationException($"RedirectUris should be set if one of the grant types is authorization_code ");
            }
        }

        /// <summary>
        /// Rejects duplicates, since ["refresh_token","refresh_token"] has Length 2 but only one
        /// distinct value. Any name outside the three supported ones is also rejected. An empty
        /// array passes both tests.
        /// </summary>
        private static void CheckNotSupportedGrantType(string[] clientGrantType)
        {
            if (clientGrantType.Length != clientGrantType.Distinct().Count() || IsInvalidGrant())
            {
                throw new BusinessViolationException($"A client can only have the following grant types authorization_code, client_credentials or refresh_token.");
            }

            bool IsInvalidGrant() => !Array.TrueForAll(clientGrantType, IsSupportedGrantType);
        }

        /// <summary>
        /// string.Equals is ordinal and case-sensitive, so "Client_Credentials" counts as
        /// unsupported.
        /// </summary>
        private static bool IsSupportedGrantType(string grantType) =>
            grantType.Equals("authorization_code") ||
            grantType.Equals("client_credentials") ||
            grantType.Equals("refresh_token");

        private static void CheckIllegalClientId(string clientId)
        {
            // The comparison ignores case, so "WinAuthClient" is refused as well.
            if ("winauthclient".Equals(clientId, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new BusinessViolationException("Client id cannot be winauthclient.");
            }
        }

        /// <summary>
        /// The allowed scopes are those the repository reports plus the values read from Duende's
        /// StandardScopes constants. The request must list at least one scope, and each must match
        /// exactly, because List.Contains is case-sensitive. The error message lists the full
        /// allowed set.
        /// </summary>
        private async Task CheckValidScopesAsync(string[] clientScopes)
        {
            var validScopes = (await _clientRepository.GetAllValidScopesAsync().IgnoreContext()).ToList();
            var identityServerScopes = ConstantValueHelper.GetConstantValues<string>(typeof(Duende.IdentityServer.IdentityServerConstants.StandardScopes));
            validScopes.AddRange(identityServerScopes);
            if (!clientScopes.Any() || !clientScopes.ToList().TrueForAll(s => validScopes.Contains(s)))
            {
                throw new BusinessViolationException($"A client can only have scopes of the following values ({string.Join(", ", validScopes)}).");
            }
        }
    }
}
