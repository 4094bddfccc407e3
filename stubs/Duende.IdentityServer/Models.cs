// Stand-in for the Duende IdentityServer models, validation contexts and service contracts that
// 088's grant validators, profile service and pages implement or call.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Validation;
using IdentityModel;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;

namespace Duende.IdentityServer
{
    public static class IdentityServerConstants
    {
        public const string LocalIdentityProvider = "local";

        public static class StandardScopes
        {
            public const string OpenId = "openid";
            public const string Profile = "profile";
            public const string Email = "email";
            public const string Address = "address";
            public const string Phone = "phone";
            public const string OfflineAccess = "offline_access";
        }

        public static class LocalApi
        {
            public const string AuthenticationScheme = "IdentityServerAccessToken";
        }
    }

    /// <summary>The user that a page signs in to the application cookie.</summary>
    public class IdentityServerUser
    {
        public IdentityServerUser(string subjectId)
        {
            SubjectId = subjectId;
        }

        public string SubjectId { get; }
        public string DisplayName { get; set; }
        public string IdentityProvider { get; set; }
        public ICollection<string> AuthenticationMethods { get; set; } = new HashSet<string>();
        public DateTime? AuthenticationTime { get; set; }
        public ICollection<Claim> AdditionalClaims { get; set; } = new HashSet<Claim>();

        /// <summary>
        /// Duende adds auth_time only when AuthenticationTime is set, but this stub always adds it
        /// and uses the current UTC time when it is null.
        /// </summary>
        public ClaimsPrincipal CreatePrincipal()
        {
            var claims = new List<Claim> { new Claim(JwtClaimTypes.Subject, SubjectId) };
            if (DisplayName != null) claims.Add(new Claim(JwtClaimTypes.Name, DisplayName));
            if (IdentityProvider != null) claims.Add(new Claim(JwtClaimTypes.IdentityProvider, IdentityProvider));
            claims.Add(new Claim(JwtClaimTypes.AuthenticationTime,
                new DateTimeOffset(AuthenticationTime ?? DateTime.UtcNow).ToUnixTimeSeconds().ToString(), ClaimValueTypes.Integer64));
            claims.AddRange(AuthenticationMethods.Select(m => new Claim(JwtClaimTypes.AuthenticationMethod, m)));
            claims.AddRange(AdditionalClaims);
            return new ClaimsPrincipal(new ClaimsIdentity(claims, "IdentityServer", JwtClaimTypes.Name, JwtClaimTypes.Role));
        }
    }

    /// <summary>
    /// Duende signs the user in to IdentityServer's configured cookie scheme, not to the default
    /// sign-in scheme this stub uses.
    /// </summary>
    public static class AuthenticationManagerExtensions
    {
        /// <summary>Signs the user in with the default sign-in scheme.</summary>
        public static Task SignInAsync(this HttpContext context, IdentityServerUser user) =>
            context.SignInAsync(user.CreatePrincipal());
    }
}

namespace Duende.IdentityServer.Extensions
{
    public static class PrincipalExtensions
    {
        public static string GetSubjectId(this IPrincipal principal) =>
            (principal.Identity as ClaimsIdentity)?.FindFirst(JwtClaimTypes.Subject)?.Value
            ?? throw new InvalidOperationException("sub claim is missing");
    }
}

namespace Duende.IdentityServer.Events
{
    /// <summary>The kinds of events; the stand-in raises none.</summary>
    public enum EventTypes
    {
        Success = 1,
        Failure = 2,
        Information = 3,
        Error = 4
    }
}

namespace Duende.IdentityServer.Models
{
    /// <summary>The client of a token request, as the token endpoint read it from the store.</summary>
    public class Client
    {
        public string ClientId { get; set; }
        public string ClientName { get; set; }
        public ICollection<string> AllowedScopes { get; set; } = new HashSet<string>();
    }

    public enum TokenRequestErrors
    {
        InvalidRequest,
        InvalidClient,
        InvalidGrant,
        UnauthorizedClient,
        UnsupportedGrantType,
        InvalidScope,
        InvalidTarget
    }

    public class GrantValidationResult
    {
        /// <summary>A grant with no user, such as client credentials.</summary>
        public GrantValidationResult(Dictionary<string, object> customResponse = null)
        {
            CustomResponse = customResponse;
        }

        public GrantValidationResult(TokenRequestErrors error, string errorDescription = null, Dictionary<string, object> customResponse = null)
        {
            IsError = true;
            Error = error switch
            {
                TokenRequestErrors.InvalidRequest => OidcConstants.TokenErrors.InvalidRequest,
                TokenRequestErrors.InvalidClient => OidcConstants.TokenErrors.InvalidClient,
                TokenRequestErrors.UnauthorizedClient => OidcConstants.TokenErrors.UnauthorizedClient,
                TokenRequestErrors.UnsupportedGrantType => OidcConstants.TokenErrors.UnsupportedGrantType,
                TokenRequestErrors.InvalidScope => OidcConstants.TokenErrors.InvalidScope,
                TokenRequestErrors.InvalidTarget => OidcConstants.TokenErrors.InvalidTarget,
                _ => OidcConstants.TokenErrors.InvalidGrant
            };
            ErrorDescription = errorDescription;
            CustomResponse = customResponse;
        }

        public GrantValidationResult(string subject, string authenticationMethod, IEnumerable<Claim> claims = null,
            string identityProvider = IdentityServerConstants.LocalIdentityProvider, Dictionary<string, object> customResponse = null)
        {
            var user = new IdentityServerUser(subject) { IdentityProvider = identityProvider };
            user.AuthenticationMethods.Add(authenticationMethod);
            foreach (var claim in claims ?? Enumerable.Empty<Claim>())
            {
                user.AdditionalClaims.Add(claim);
            }
            Subject = user.CreatePrincipal();
            CustomResponse = customResponse;
        }

        public bool IsError { get; }
        public string Error { get; }
        public string ErrorDescription { get; }
        public ClaimsPrincipal Subject { get; }
        public Dictionary<string, object> CustomResponse { get; }
    }
}

namespace Duende.IdentityServer.Validation
{
    public class ValidatedTokenRequest
    {
        public NameValueCollection Raw { get; set; }
        public Client Client { get; set; }
        public string GrantType { get; set; }
        public IEnumerable<string> RequestedScopes { get; set; }
    }

    public interface IResourceOwnerPasswordValidator
    {
        Task ValidateAsync(ResourceOwnerPasswordValidationContext context);
    }

    public class ResourceOwnerPasswordValidationContext
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public ValidatedTokenRequest Request { get; set; }
        public GrantValidationResult Result { get; set; } = new GrantValidationResult(TokenRequestErrors.InvalidGrant);
    }

    public interface IExtensionGrantValidator
    {
        string GrantType { get; }
        Task ValidateAsync(ExtensionGrantValidationContext context);
    }

    public class ExtensionGrantValidationContext
    {
        public ValidatedTokenRequest Request { get; set; }
        public GrantValidationResult Result { get; set; } = new GrantValidationResult(TokenRequestErrors.InvalidGrant);
    }
}

namespace Duende.IdentityServer.Services
{
    public interface IProfileService
    {
        Task GetProfileDataAsync(ProfileDataRequestContext context);
        Task IsActiveAsync(IsActiveContext context);
    }

    public class ProfileDataRequestContext
    {
        public ClaimsPrincipal Subject { get; set; }
        public Client Client { get; set; }
        public string Caller { get; set; }
        public IEnumerable<string> RequestedClaimTypes { get; set; } = Enumerable.Empty<string>();
        public List<Claim> IssuedClaims { get; set; } = new List<Claim>();

        /// <summary>Issues those of the claims whose type was requested.</summary>
        public void AddRequestedClaims(IEnumerable<Claim> claims)
        {
            IssuedClaims.AddRange(claims.Where(c => RequestedClaimTypes.Contains(c.Type)));
        }
    }

    public class IsActiveContext
    {
        public IsActiveContext(ClaimsPrincipal subject, Client client, string caller)
        {
            Subject = subject;
            Client = client;
            Caller = caller;
        }

        public ClaimsPrincipal Subject { get; }
        public Client Client { get; }
        public string Caller { get; }
        public bool IsActive { get; set; } = true;
    }

    /// <summary>The authorize request that a login page was sent from.</summary>
    public class AuthorizationRequest
    {
        public Client Client { get; set; }
        public string IdP { get; set; }
        public string LoginHint { get; set; }
    }

    public interface IIdentityServerInteractionService
    {
        Task<AuthorizationRequest> GetAuthorizationContextAsync(string returnUrl);
        bool IsValidReturnUrl(string returnUrl);
    }

    /// <summary>
    /// The stand-in has no authorize endpoint, so no return URL leads back to an authorize request.
    /// </summary>
    internal class InteractionService : IIdentityServerInteractionService
    {
        public Task<AuthorizationRequest> GetAuthorizationContextAsync(string returnUrl) => Task.FromResult<AuthorizationRequest>(null);

        /// <summary>
        /// Duende gives true for a URL that leads back to its authorize callback, but this stub
        /// treats every return URL as invalid.
        /// </summary>
        public bool IsValidReturnUrl(string returnUrl) => false;
    }
}
